using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.RestoreServices.Exceptions;
using MSSqlServerBackup.Exceptions;
using RsyncCommunication;
using System;
using System.Security.Authentication;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public static class BackupExceptionHandler
    {
        /// <summary>
        /// Checks are tried in order: connection, then SQL Server dump, then Postgres dump. The
        /// first match wins, and anything unmatched gives IssueReason.UnknownProblem.
        /// </summary>
        public static IssueReason DecideIssueReasonForException(Exception ex)
        {
            if (IsServerConnectionIssue(ex, out var reason) ||
                IsSqlServerDumpIssue(ex, out reason) ||
                IsPostgresDumpIssue(ex, out reason))
                return reason;

            return IssueReason.UnknownProblem;
        }

        private static bool IsServerConnectionIssue(Exception ex, out IssueReason reason)
        {
            switch (ex)
            {
                case UploadCancelledByUserException exc: reason = IssueReason.CancelledByUser; break;
                case NoBackupPermissionException exc: reason = IssueReason.AccessError; break;
                case ServerConectionFailedException exc: reason = IssueReason.ConnectionError; break;
                case DatabaseNotFoundException exc: reason = IssueReason.DatabaseDoesntExist; break;
                // Both authentication exceptions map to the same reason.
                case SqlServerAuthenticationException _:
                case PostgresServerConnectionException _: reason = IssueReason.ConnectionAuthenticationError; break;
                case ServerConnectionCertificateException exc: reason = IssueReason.ConnectionCertigicateHostnameMismatch; break;
                // Returning false lets the caller try the next category.
                default: reason = IssueReason.UnknownProblem; return false;
            }
            return true;
        }

        private static bool IsSqlServerDumpIssue(Exception ex, out IssueReason reason)
        {
            switch (ex)
            {
                /* SQL Server exceptions */
                case DifferentialBackupFailedException exc: reason = IssueReason.DifferentialBackupFailed; break;
                case TemporaryDirectoryNotExistsException exc: reason = IssueReason.TemporaryDirectoryNotAccessible; break;
                case OutOfTempSpaceException exc: reason = IssueReason.NotEnoughSpaceOnTempDirectory; break;
                case DatabaseIsOfflineException exc: reason = IssueReason.DatabaseIsOfflineError; break;
                case TransactionLogMissingLastFullBackupException exc: reason = IssueReason.BackupFailedNoLastFull; break;
                case InvalidRecoveryModelForDatabaseException exc: reason = IssueReason.BackupFailedWrongModel; break;
                case TransactionLogLastFullBackupIncorrectFormatException exc: reason = IssueReason.BackupFailedLastFullWrongFormat; break;
                case TransactionLogIntegrityFailureException exc: reason = IssueReason.BackupFailedNotConsistent; break;
                case DatabaseIsInTheMiddleOfRestoreException exc: reason = IssueReason.DatabaseInRestoreError; break;
                // Any UnauthorizedAccessException is reported as a local path access error,
                // whatever its source.
                case UnauthorizedAccessException exc: reason = IssueReason.LocalPathAccessError; break;
                case DatabaseIsDamagedException exc: reason = IssueReason.BackupFailedDatabaseCorrupted; break;
                case SynchDatabaseIsLockedException exc: reason = IssueReason.SynchDatabaseIsLockedException; break;
                case System.Data.SQLite.SQLiteException exc: reason = IssueReason.SQLiteErrorOccured; break;
                case DatabaseServerProblemException exc: reason = IssueReason.SQlServerProblem; break;

                default: reason = IssueReason.UnknownProblem; return false;
            }
            return true;
        }

        private static bool IsPostgresDumpIssue(Exception ex, out IssueReason reason)
        {
            switch (ex)
            {
                case ServerDoesNotSupportSslException exc: reason = IssueReason.ServerDoesntSupportSSL; break;
                // Matched, so the search stops, yet the reason stays None.
                case PostgresUnknownDumpProcessException exc: reason = IssueReason.UnknownProblem; break;
                case DataBaseNotFoundException exc: reason = IssueReason.DatabaseDoesntExist; break;
                case InvalidCredentialException exc: reason = IssueReason.ConnectionAuthenticationError; break;
                case PostgresDumpFilesMissingException exc: reason = IssueReason.BackupFailedSomeFilesMissing; break;
                case PostgresServerVersionNotSupportedException exc: reason = IssueReason.PostgresServerVersionNotSupported; break;

                default: reason = IssueReason.UnknownProblem; return false;
            }
            return true;
        }
    }

}
