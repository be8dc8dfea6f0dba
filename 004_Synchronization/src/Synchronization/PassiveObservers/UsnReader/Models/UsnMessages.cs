/*
 * Polish error texts for reading the NTFS change journal. In order, they say that access to the
 * volume was denied for lack of permissions, that the volume does not exist, and that an
 * unspecified error occurred. Then they say that journaling is inactive, that the volume or system
 * does not support it, that the journal is being deleted, that a file path could not be found from
 * its reference number, and that reading the journal failed.
 */
namespace Synchronization.PassiveObservers.UsnReader.Models;

internal static class UsnMessages
{
    public const string AccessDeniedMessage =
        "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.";
    public const string NotSuchDeviceMessage =
        "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.";
    public const string UnexpectedErrorMessage = "Wystąpił nieokreślony błąd.";

    public const string JournalNotActiveMessage = "Kronikowanie wolumenu NTFS jest nieaktywne.";
    public const string JournalNotSupportedMessage = "Wolumen lub system operacyjny nie wspiera kronikowania.";
    public const string JournalDeleteInProgressMessage =
        "Operacja na kronice systemu NTFS nie powiodła się, ponieważ jest ona obecnie usuwana.";

    public const string UnableToDetermineFilePathMessage =
        "Nie powiodło się ustalanie ścieżki pliku na podstawie jego numeru referencyjnego.";

    public const string UnableToReadJournal = "Wystąpił błąd podczas czytania kroniki NTFS.";
}
