using System;
using System.Collections.Generic;
using System.IO;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// Decides which journal records ReadJournal passes on. A null folder or extension setting
    /// means no restriction of that kind.
    /// </summary>
    class UsnFilter
    {
        public enum InvestigationMode
        {
            OnlyMe = 0, WholeSubtree = 1
        }

        /// <summary>
        /// Katalogi badane przez tworzony filtr. Klucze słownika to ścieżki katalogów.
        /// </summary>
        public Dictionary<String, InvestigationMode> InvestigatedSubdirectories { get; private set; }

        /// <summary>
        /// Rozszerzenia wykluczone z wyniku dopasowania. Elementy buforu to zdania kończące się wykluczanymi rozszerzeniami.
        /// </summary>
        public HashSet<string> ExcludedExtensions { get; private set; }

        /// <summary>
        /// Flagi zmian wykrywane przez komponent.
        /// </summary>
        public UsnReason? Reasons { get; private set; }

        /// <summary>
        /// Maksymalna ilość wpisów zwracanych przy jednym odczycie.
        /// </summary>
        public Int64? MaxAmount { get; private set; }

        /// <summary>
        /// Umożliwia określenie do jakiego sekwencyjnego identyfikatora (USN) ma być wykonana operacja odczytu. W przypadku, gdy brak tej wartości, taką będzie ostatni USN z kroniki. Jeżeli wartość będzie mniejsza niż USN z pierwszego rozpatrywanego rekordu, nastąpi wyjątek. Jeżeli natomiast wartość będzie większa, wystąpi przekroczenie zakresu podczas odczytu ostatnich rekordów.
        /// </summary>
        public Int64? StartFrom { get; private set; }

        /// <summary>
        /// Zapewnia, że nie nastąpi odczyt wpisu z oznaczeniem USN powyżej danej wartości.
        /// </summary>
        public Int64? StopAt { get; private set; }


        public UsnFilter(Dictionary<String, InvestigationMode> investigatedSubdirectories, HashSet<string> excludedExtensions,
            UsnReason? reasons, Int64? maxAmount, Int64? startFrom, Int64? stopAt)
        {
            InvestigatedSubdirectories = investigatedSubdirectories;
            ExcludedExtensions = excludedExtensions;
            Reasons = reasons;
            MaxAmount = maxAmount;
            StopAt = stopAt;
            StartFrom = startFrom;
        }

        /// <summary>
        /// The folder check runs first, then excluded extensions on the file name. A failed path
        /// lookup rejects the record only when some path-based filter is set.
        /// </summary>
        public bool Match(UsnRecord extended)
        {
            try
            {
                string path = extended.FullPath;
                bool accepted = true;

                if (InvestigatedSubdirectories != null)
                {
                    // With folder filters set, a record whose parent cannot be resolved never
                    // matches.
                    if (path == null)
                        return false;

                    accepted = false;
                    // The first matching key wins. OnlyMe keys need an exact, case-sensitive match
                    // with the record's volume-relative path, so only that element itself matches.
                    foreach (String candidate in InvestigatedSubdirectories.Keys)
                    {
                        // Subtree keys are compared as case-insensitive prefixes of the
                        // volume-relative path, so they must use the same form, e.g. "\Data".
                        if (InvestigatedSubdirectories[candidate] == InvestigationMode.WholeSubtree
                            && path.StartsWith(candidate, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A separator must follow the prefix directly. So "\Data" matches
                            // "\Data\a.txt" but not "\Database\a.txt" or "\Data" itself. Keys must
                            // not end in a separator.
                            if (candidate.Length != path.Length && path[candidate.Length] == Path.DirectorySeparatorChar)
                            {
                                accepted = true;
                                break;
                            }
                        }
                        else if (InvestigatedSubdirectories[candidate] == InvestigationMode.OnlyMe
                            && path.Equals(candidate))
                        {
                            accepted = true;
                            break;
                        }
                    }
                }

                if (!accepted)
                    return false;

                if (ExcludedExtensions != null)
                {
                    foreach (String extension in ExcludedExtensions)
                    {
                        // This is a case-sensitive suffix test on the file name only. An entry
                        // ".tmp" excludes "a.tmp" but not "a.TMP".
                        if (extended.FileName.EndsWith(extension))
                            return false;
                    }
                }
            }
            catch (UnableToDetermineFilePathException)
            {
                // With no folder or extension filter, the record is accepted even though its path
                // is unknown.
                if (InvestigatedSubdirectories != null || ExcludedExtensions != null)
                    return false;
            }

            return true;
        }
        
    }
}
