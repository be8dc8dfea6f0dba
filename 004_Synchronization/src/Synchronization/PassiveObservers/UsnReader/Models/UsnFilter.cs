using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;

namespace Synchronization.PassiveObservers.UsnReader.Models
{
    /// <summary>
    /// UsnFilter jest obiektem, reprezentującym filtr stostowany do krtotniki NTFS, a konkretniej - jej wpisów
    /// typu <seealso cref="UsnRecord"/>. Można go stworzyć z użyciem konstruktora tej klasy.
    /// </summary>
    /// <remarks>
    /// Konstruktor tej klasy sprawia, że nie da się modyfikować stworzonych przez niego obiektów.
    /// </remarks>
    /// <remarks>
    /// Właściwości w obrębie jednego obiektu klasy <seealso cref="UsnFilter"/> nie są derektywami filtra, które muszą
    /// zostać obowiązkowo spełnione przez wpis, by mógł zostać uznany za zgodny z regułami filtra. Określają one jedynie
    /// jakie cechy poddawanych testom wpisów są wykluczane, jednakże tylko ich brak w głównej mierze przesądza o ostatecznym
    /// wyniku oceny cech wpisów.
    /// </remarks>
    internal class UsnFilter
    {
        /// <summary>
        /// Pseudo-enumeracja określającą stopień eksploracji katalogów.
        /// </summary>
        public enum InvestigationMode
        {
            /// <summary>
            /// Eksploracja tylko samego katalogu, określonego w filtrze.
            /// </summary>
            OnlyMe,

            /// <summary>
            /// Eksploracja katalogu i wszystkich podkatalogów, określonego w filtrze.
            /// </summary>
            WholeSubtree
        }

        /// <summary>
        /// Słownik zawierający nieposortowaną listę katalogów podlegających eksploracji oraz stopień przeszukiwania.
        /// Kluczem jest scieżka katalogu, wartość natomiast określa czy katalog zostanie przeszukany tylko sam
        /// czy włącznie tak z podkatalogami, gdy wartościa jest <c>InvestigationMode.WholeSubtree</c>.
        /// </summary>
        public Dictionary<string, InvestigationMode> InvestigatedSubdirectories { get; }
        /// <summary>
        /// Each entry is a suffix of the file name, compared with culture- and case-sensitive
        /// EndsWith. So ".tmp" excludes "a.tmp" but not "a.TMP", and "tmp" also excludes "atmp".
        /// </summary>
        public HashSet<string> ExcludedExtensions { get; }
        /// <summary>
        /// Null means every reason. ReadJournal turns it into the reason mask.
        /// </summary>
        public UsnReason? Reasons { get; }
        /// <summary>
        /// Null means no limit on the records passed to the callback.
        /// </summary>
        public long? MaxAmount { get; }
        /// <summary>
        /// Null means reading starts at the journal's FirstUsn.
        /// </summary>
        public long? StartFrom { get; }
        public long? StopAt { get; }

        /// <summary>
        /// Konstruuje nową instancję klasy <seealso cref="UsnFilter"/>, która będzie przyjmować jako
        /// kryteria zaakceptowanych wpisów te, które zostaną przekazane.
        /// </summary>
        /// <param name="investigatedSubdirectories">
        /// Słownik zawierający parę: ścieżkę katalogu, którego wpisy mają przegarnąć wszystkie kryteria filtra oraz
        /// tryb przeszukiwania.
        /// </param>
        /// <param name="excludedExtensions">
        /// Zbiór zawierający wyrażenia unikalne, których zawartość przesądza o wykluczeniu wpisu z wyników filtra.
        /// </param>
        /// <param name="reasons">
        /// Powody operacji na systemie plików, dla których wpis będzie uwzględniony. Null oznacza brak preferencji
        /// w powodach.
        /// </param>
        /// <param name="maxAmount">
        /// Maksymalna liczba wpisów zwracana przez filtr. Null określa, że filtr nie będzie odpowiadał za limit
        /// liczby zaakceptowanych wpisów.
        /// </param>
        /// <param name="startFrom">
        /// Numer Usn wpisu odpowiadający wpisowi, od którego zostanie przegarnięta kronika
        /// wpisów. Null oznacza rozpoczęcie od pierwszego wpisu kroniki.
        /// </param>
        /// <param name="stopAt">
        /// Numer Usn wpisu odpowiadający wpisowi, na którym zostanie przerwane przeglądanie
        /// wpisów kroniki.
        /// </param>
        public UsnFilter(Dictionary<string, InvestigationMode> investigatedSubdirectories, HashSet<string> excludedExtensions, UsnReason? reasons,
            long? maxAmount, long? startFrom, long? stopAt)
        {
            // The dictionary and set are stored as given, not copied, so later changes by the
            // caller affect matching.
            InvestigatedSubdirectories = investigatedSubdirectories;
            ExcludedExtensions = excludedExtensions;
            Reasons = reasons;
            MaxAmount = maxAmount;
            StopAt = stopAt;
            StartFrom = startFrom;
        }

        /// <summary>
        /// Określa, czy zadany wpis spełnia założenia zawarte w filtrze.
        /// </summary>
        /// <param name="extended">
        /// Obiekt klasy <seealso cref="UsnRecord"/> określający dwojako zawartość wpisu kroniki: numericznie,
        /// w formie strukturalnej oraz jako napisową prezentację.
        /// </param>
        /// <returns>
        /// <c>true</c>, gdy wpis spełnia założenia zawarte w filtrze.
        /// </returns>
        public bool Match(UsnRecord extended)
        {
            // Folder criteria are checked first, then extensions, and a null criterion is skipped.
            // FullPath is resolved once here and is relative to the volume root, for example
            // "\Users\Docs\a.txt", so folder keys must use that form without a drive.
            try
            {
                var test = extended.FullPath;

                bool result = true;
                
                if (InvestigatedSubdirectories != null)
                {
                    // A path that cannot be resolved cannot lie in any watched folder.
                    if (test == null)
                    {
                        return false;
                    }

                    result = false;
                    foreach (var investigatedSubdirectory in InvestigatedSubdirectories.Keys)
                    {
                        if (InvestigatedSubdirectories[investigatedSubdirectory] == InvestigationMode.WholeSubtree)
                        {
                            // A key must not end with a separator. For the key "\Data\", the path
                            // "\Data\x" has 'x' at the key's length and is rejected.
                            if (test.StartsWith(investigatedSubdirectory, StringComparison.InvariantCultureIgnoreCase))
                            {
                                //Musimy jeszcze uwzględnić fakt, że ścieżka investigatedSubdirectory (np C:\Program Files)
                                //może być zawarta w nazwie katalogu "ukrywającego się" pod nazwą C:\Program Files_architektura.
                                //Musimy sprawdzić również fakt, że nie jest to dokładnie ta sama ścieżka, co badana.

                                if (investigatedSubdirectory.Length != test.Length)
                                {
                                    if (test[investigatedSubdirectory.Length] == Path.DirectorySeparatorChar)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (InvestigatedSubdirectories[investigatedSubdirectory] == InvestigationMode.OnlyMe &&
                                 (test.Equals(investigatedSubdirectory, StringComparison.CurrentCultureIgnoreCase) ||
                                  string.Equals(Path.GetDirectoryName(test), investigatedSubdirectory, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            result = true;
                            break;
                        }
                    }
                }

                if (!result)
                {
                    return false;
                } 
                    
                if (ExcludedExtensions != null)
                {
                    // Checked against the file name alone, so also when the path did not resolve.
                    if (ExcludedExtensions.Any(@extension => extended.FileName.EndsWith(extension)))
                    {
                        return false;
                    }
                }
            }
            catch (UnableToDetermineFilePathException)
            {
                // With no folder or extension criteria, a record whose path cannot be resolved
                // still matches.
                if (InvestigatedSubdirectories != null || ExcludedExtensions != null)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
