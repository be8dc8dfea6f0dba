/*
 * Polish-language error texts for the change-journal reader. They cover a denied or missing
 * volume; an inactive, unsupported or being-deleted journal; failure to resolve a path from a file
 * reference number; and unspecified or journal-read failures. Because these are const, their
 * values are copied into calling assemblies at compile time, so changing one requires rebuilding
 * those callers.
 */
namespace JalvoMex.PassiveObservers.UsnReader
{
    internal static class UsnMessages
    {
        public const string AccessDeniedMessage = "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.";
        public const string NotSuchDeviceMessage = "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.";
        public const string UnexpectedErrorMessage = "Wystąpił nieokreślony błąd.";
        public const string JournalNotActiveMessage = "Kronikowanie wolumenu NTFS jest nieaktywne.";
        public const string JournalNotSupportedMessage = "Wolumen lub system operacyjny nie wspiera kronikowania.";
        public const string JournalDeleteInProgressMessage = "Operacja na kronice systemu NTFS nie powiodła się, ponieważ jest ona obecnie usuwana.";
        public const string UnableToDetermineFilePathMessage = "Nie powiodło się ustalanie ścieżki pliku na podstawie jego numeru referencyjnego.";
        public const string UnableToReadJournal = "Wystąpił błąd podczas czytania kroniki NTFS.";
    }
}
