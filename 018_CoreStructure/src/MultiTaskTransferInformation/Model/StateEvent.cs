namespace CoreStructure.MultiTaskTransferInformation.Model
{
    /// <summary>
    /// An issue recorded during a transfer, made of a severity and a reason.
    /// </summary>
    public class StateEvent
    {
        /// <summary>
        /// Reasons are used by name; if they are stored or sent as numbers, adding entries anywhere
        /// except the end shifts the values of the later ones.
        /// </summary>
        public enum IssueReason
        {
            UnknownProblem,
            UnknownErrorWhileUploadingFile,
            UserCanceled,
            /// <summary>
            /// Cancellation by the network error limiter, apart from a cancel by the user.
            /// </summary>
            NetworkCanceled,
            IncorrectAuthenticationCredentials,
            AccountOutOfSpace,
            DiscOutOfSpace,
            NoEncryptionKey,
            NoBackupPrivileges,
            NoTemporaryDirectoryAccessRights,
            TemporaryDirectoryNotExists,
            CommunicationWithServicesProblem,
            FileNotFound,
            FileAccessError,
            RootFolderAccessError,
            SubFolderAccessError,
            FileLocked,
            FileExcludedFromSnapshot,
            FtpServerIsOffline,
            NoInternetConnection,
            // Postgres server connection
            PostgresServerConnectionProblem,
            // CREATE DATABASE failure
            PostgresDatabaseAlreadyExists,
            PostgresDumpFilesMissing,
            ServerDoesNotSupportSslException,
            // Mssql database issues
            InvalidRecoveryModelForDatabase,
            TransactionLogMissingLastFullBackup,
            TransactionLogLastFullBackupIncorrectFormat,
            TransactionLogIntegrityFailure,
            ServerCompatibility,
            ForcingFullBackup,
            DifferentialBackupFailed,
            DatabaseConnection,
            DatabaseIsOffline,
            DatabasesLimitReached,
            DatabaseNotFound,
            DatabaseFileNameConflict,
            DatabaseIsInTheMiddleOfRestore,
            RootFileNameChanged,
            DatabaseCertificateProblem,
            DatabaseAuthenticationProblem,
            DatabaseIsDamaged,
            DatabaseServerProblem,
            SynchDatabaseProblem,
            SynchDatabaseIsLocked,
            DatabaseIsZero,
            DbIsZeroCheckError,

            LocalBackupAccessDenied,
            LocalBackupPathNotFound,
            LocalBackupCopyError,
            LocalBackupDiskFull,
            EmptyBackupScope,
            PostgresServerVersionNotSupported,
                        DatabaseVerificationNoPermission,
            // Restore issues
            DuringDumpTransactionLeftError,
            CorruptedOrNotSupportedDump,
            ActiveUsersInReceiverSQL,
            MissingRestorePrivilegesReceiverDb,
        }

        /// <summary>
        /// Severity of an issue, either a warning or an error.
        /// </summary>
        public enum IssueType
        {
            Warning,
            Error
        }

        public StateEvent(IssueType type, IssueReason reason)
        {
            Type = type;
            Reason = reason;
        }

        public IssueType Type { get; }
        public IssueReason Reason { get; }
    }
}
