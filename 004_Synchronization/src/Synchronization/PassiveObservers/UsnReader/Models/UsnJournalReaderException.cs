namespace Synchronization.PassiveObservers.UsnReader.Models
{
    using System;

    /// <summary>
    /// Base for all reader errors. The message ends with the code and the phase, for example "...
    /// Details [errorCode = 5, phase = CreateFile]."
    /// </summary>
    internal class UsnJournalReaderException : Exception
    {
        public UsnJournalReaderException(int errorCode, string phase, string message, Exception innerException) : base(BuildMessage(errorCode, phase, message), innerException)
        {}

        public UsnJournalReaderException(int errorCode, string phase, string message) : base(BuildMessage(errorCode, phase, message))
        {}

        private static string BuildMessage(int errorCode, string phase, string message)
        {
            return $"{message} Details [errorCode = {errorCode}, phase = {phase}].";
        }
    }

    /// <summary>
    /// Thrown by ReadJournal when FSCTL_READ_USN_JOURNAL fails, carrying the Win32 error code.
    /// </summary>
    internal class UnableToReadJournal : UsnJournalReaderException
    {
        public UnableToReadJournal(int errorCode, string phase, Exception innerException) : base(errorCode, phase, "Wystąpił błąd podczas czytania kroniki NTFS.", innerException)
        {}

        public UnableToReadJournal(int errorCode, string phase) : base(errorCode, phase, "Wystąpił błąd podczas czytania kroniki NTFS.")
        {}
    }

    /// <summary>
    /// This exception is thrown when when access to the device is not permitted.
    /// </summary>
    internal class DeviceAccessDeniedException : UsnJournalReaderException
    {
        /// <summary>
        /// Thrown by the reader's setup when CreateFile fails with ERROR_ACCESS_DENIED.
        /// </summary>
        public DeviceAccessDeniedException(int errorCode, string phase, Exception innerException) : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.", innerException)
        {}

        public DeviceAccessDeniedException(int errorCode, string phase) : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż proces nie posiada do niego wystarczających uprawnień.")
        {}
    }

    /// <summary>
    /// This exception is thrown when when a device does not exist.
    /// </summary>
    internal class NotSuchDeviceException : UsnJournalReaderException
    {
        /// <summary>
        /// Thrown when CreateFile reports file not found, path not found or an invalid name.
        /// </summary>
        public NotSuchDeviceException(int errorCode, string phase, Exception innerException) : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.", innerException)
        {}

        public NotSuchDeviceException(int errorCode, string phase) : base(errorCode, phase, "Próba dostępu do wolumenu nie powiodła się, gdyż wolumen nie istnieje.")
        {}
    }

    /// <summary>
    /// This exception is thrown when an operation fails because an unexpected error described by the API call occurs.
    /// </summary>
    internal class UnexpectedErrorException : UsnJournalReaderException
    {
        public UnexpectedErrorException(int errorCode, string phase, string message, Exception innerException) : base(errorCode, phase, message, innerException)
        {}

        public UnexpectedErrorException(int errorCode, string phase, string message) : base(errorCode, phase, message)
        {}

        /// <summary>
        /// Used for every unmapped code, including ERROR_INVALID_PARAMETER.
        /// </summary>
        public UnexpectedErrorException(int errorCode, string phase) : base(errorCode, phase, "Wystąpił nieokreślony błąd.")
        { }
    }
    
    /// <summary>
    /// This exception is thrown when an operation fails because journal file is deactivated.
    /// </summary>
    internal class JournalNotActiveException : UsnJournalReaderException
    {
        /// <summary>
        /// Maps ERROR_JOURNAL_NOT_ACTIVE. Reader setup swallows it, so it shows up from later
        /// QueryJournal or ReadJournal calls.
        /// </summary>
        public JournalNotActiveException(int errorCode, string phase, Exception innerException) : base(errorCode, phase, "Kronikowanie wolumenu NTFS jest nieaktywne.", innerException)
        {}

        public JournalNotActiveException(int errorCode, string phase) : base(errorCode, phase, "Kronikowanie wolumenu NTFS jest nieaktywne.")
        { }        
    }

    /// <summary>
    /// This exception is thrown when an operation fails because the volume or the operating system does not support journaling.
    /// </summary>
    internal class JournalNotSupportedException : UsnJournalReaderException
    {
        /// <summary>
        /// Maps ERROR_INVALID_FUNCTION. This is the only journal error that stops construction of
        /// the reader.
        /// </summary>
        public JournalNotSupportedException(int errorCode, string phase) : base(errorCode, phase, "Wolumen lub system operacyjny nie wspiera kronikowania.")
        { }
    }

    /// <summary>
    /// This exception is thrown when an operation fails because journal file is being deleted at the moment.
    /// </summary>
    internal class JournalDeleteInProgressException : UsnJournalReaderException
    {
        /// <summary>
        /// Maps ERROR_JOURNAL_DELETE_IN_PROGRESS.
        /// </summary>
        public JournalDeleteInProgressException(int errorCode, string phase) : base(errorCode, phase, "Operacja na kronice systemu NTFS nie powiodła się, ponieważ jest ona obecnie usuwana.")
        {}
    }

    /// <summary>
    /// This exceptin is thrown when attempt to determite file path based on its file reference number fails.
    /// </summary>
    internal class UnableToDetermineFilePathException : UsnJournalReaderException
    {
        /// <summary>
        /// UsnFilter.Match treats this as no match whenever a folder or extension criterion is set.
        /// </summary>
        public UnableToDetermineFilePathException(int errorCode, string phase) : base(errorCode, phase, "Nie powiodło się ustalanie ścieżki pliku na podstawie jego numeru referencyjnego.")
        { }
    }
}
