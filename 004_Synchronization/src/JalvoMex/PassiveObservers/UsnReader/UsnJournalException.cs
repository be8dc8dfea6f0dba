/*
 * Defines the exception hierarchy for journal access: every type derives from
 * UsnJournalReaderException, whose message appends the native error code and the phase name (the
 * failing call) to a fixed or given text. UsnJournalReader picks the subtype from the error code:
 * volume-opening failures map to access-denied, missing-device or unexpected errors, journal
 * control failures to not-supported, delete-in-progress, not-active or unexpected, and failed
 * reads to UnableToReadJournal.
 */
using System;

namespace JalvoMex.PassiveObservers.UsnReader
{
    class UsnJournalReaderException : Exception
    {
        /// <summary>
        /// Example: code 5, phase "CreateFile" and text "X." give "X. Details [errorCode = 5, phase
        /// = CreateFile]."
        /// </summary>
        private static string BuildMessage(int errorCode, string phase, string message)
        {
            return $"{message} Details [errorCode = {errorCode}, phase = {phase}].";
        }

        public UsnJournalReaderException(int errorCode, string phase, string message, Exception innerException) :
            base(BuildMessage(errorCode, phase, message), innerException)
        {
        }

        public UsnJournalReaderException(int errorCode, string phase, string message) : 
            base(BuildMessage(errorCode, phase, message))
        {
        }
    }

    class UnableToReadJournal : UsnJournalReaderException
    {
        public UnableToReadJournal(int errorCode, string phase, Exception innerException)
            : base(errorCode, phase, "Wystąpił błąd podczas czytania kroniki NTFS.", innerException)
        {
        }

        public UnableToReadJournal(int errorCode, string phase)
            : base(errorCode, phase, "Wystąpił błąd podczas czytania kroniki NTFS.")
        {
        }
    }

    /// <summary>
    /// Thrown by the reader when opening the volume fails with ERROR_ACCESS_DENIED.
    /// </summary>
    class DeviceAccessDeniedException : UsnJournalReaderException
    {
        public DeviceAccessDeniedException(int errorCode, string phase, Exception innerException)
            : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.",
                 innerException)
        {
        }

        public DeviceAccessDeniedException(int errorCode, string phase)
            : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.")
        {
        }
    }

    /// <summary>
    /// Thrown when opening the volume fails with file-not-found, path-not-found or invalid-name
    /// codes, i.e. the volume name does not resolve.
    /// </summary>
    class NotSuchDeviceException : UsnJournalReaderException
    {
        public NotSuchDeviceException(int errorCode, string phase, Exception innerException)
            : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.",
                 innerException)
        {
        }

        public NotSuchDeviceException(int errorCode, string phase)
            : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.")
        {
        }
    }

    /// <summary>
    /// Fallback for any code the reader does not map to a more specific type; the two-argument form
    /// uses a generic message.
    /// </summary>
    class UnexpectedErrorException : UsnJournalReaderException
    {
        public UnexpectedErrorException(int errorCode, string phase, string message, Exception innerException)
            : base(errorCode, phase, message,
                 innerException)
        {
        }

        public UnexpectedErrorException(int errorCode, string phase, string message)
            : base(errorCode, phase, message)
        {
        }

        public UnexpectedErrorException(int errorCode, string phase)
            : base(errorCode, phase, "Wystąpił nieokreślony błąd.")
        {
        }
    }

    /// <summary>
    /// Maps ERROR_JOURNAL_NOT_ACTIVE; the reader's constructor swallows it so a reader can exist
    /// before a journal is created.
    /// </summary>
    class JournalNotActiveException : UsnJournalReaderException
    {
        public JournalNotActiveException(int errorCode, string phase, Exception innerException)
            : base(errorCode, phase, "Kronikowanie wolumenu NTFS jest nieaktywne.",
                 innerException)
        {
        }

        public JournalNotActiveException(int errorCode, string phase)
            : base(errorCode, phase, "Kronikowanie wolumenu NTFS jest nieaktywne.")
        {
        }
    }

    /// <summary>
    /// Maps ERROR_INVALID_FUNCTION; unlike the other journal errors it makes the reader's
    /// constructor close the volume handle and fail.
    /// </summary>
    class JournalNotSupportedException : UsnJournalReaderException
    {
        public JournalNotSupportedException(int errorCode, string phase)
            : base(errorCode, phase, "Wolumen lub system operacyjny nie wspiera kronikowania.")
        {
        }
    }

    class JournalDeleteInProgressException : UsnJournalReaderException
    {
        public JournalDeleteInProgressException(int errorCode, string phase)
            : base(errorCode, phase, "Operacja na kronice systemu NTFS nie powiodła się, ponieważ jest ona obecnie usuwana.")
        {
        }
    }
    
    /// <summary>
    /// UsnFilter.Match catches this type and rejects the record whenever a directory or extension
    /// rule is set, since the path cannot be checked.
    /// </summary>
    class UnableToDetermineFilePathException : UsnJournalReaderException
    {
        public UnableToDetermineFilePathException(int errorCode, string phase)
            : base(errorCode, phase, "Nie powiodło się ustalanie ścieżki pliku na podstawie jego numeru referencyjnego.")
        {
        }
    }
}
