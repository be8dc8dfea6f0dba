/*
 * Maps an exception from a backup run to an IssueReason value. DecideIssueReasonForException runs
 * three type-switch checks in turn. Each check returns true and sets the reason when the
 * exception's runtime type matches one of its cases; otherwise it returns false with
 * UnknownProblem. Only the exception object itself is matched, not its InnerException, so a
 * wrapped failure falls through to UnknownProblem.
 */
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
            // The || chain short-circuits, so a later check runs only when every earlier one
            // returned false, and reason keeps the value set by the check that returned true.
            if (IsServerConnectionIssue(ex, out var reason) ||
                IsSqlServerDumpIssue(ex, out reason) ||
                IsPostgresDumpIssue(ex, out reason))
                return reason;

            return IssueReason.UnknownProblem;
        }

        private static bool IsServerConnectionIssue(Exception ex, out IssueReason reason)
        {
            // Type patterns also match derived types, so a subclass takes the reason of the first
            // case its base type satisfies unless a case for the subclass comes earlier.
            switch (ex)
            {
                case UploadCancelledByUserException exc: reason = IssueReason.UserCanceled; break;
                case NoBackupPermissionException exc: reason = IssueReason.NoBackupPrivileges; break;
                case ServerConectionFailedException exc: reason = IssueReason.DatabaseConnection; break;
                // DatabaseNotFoundException here and DataBaseNotFoundException in the Postgres
                // check are separate types, and both give DatabaseNotFound.
                case DatabaseNotFoundException exc: reason = IssueReason.DatabaseNotFound; break;
                // The stacked labels give SQL Server and Postgres authentication failures one
                // shared reason.
                case SqlServerAuthenticationException _:
                case PostgresServerConnectionException _: reason = IssueReason.DatabaseAuthenticationProblem; break;
                case ServerConnectionCertificateException exc: reason = IssueReason.DatabaseCertificateProblem; break;
                // An out parameter must be assigned on every path, so UnknownProblem is set even
                // when the method returns false.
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
                case TemporaryDirectoryNotExistsException exc: reason = IssueReason.TemporaryDirectoryNotExists; break;
                case OutOfTempSpaceException exc: reason = IssueReason.DiscOutOfSpace; break;
                case DatabaseIsOfflineException exc: reason = IssueReason.DatabaseIsOffline; break;
                case TransactionLogMissingLastFullBackupException exc: reason = IssueReason.TransactionLogMissingLastFullBackup; break;
                case InvalidRecoveryModelForDatabaseException exc: reason = IssueReason.InvalidRecoveryModelForDatabase; break;
                case TransactionLogLastFullBackupIncorrectFormatException exc: reason = IssueReason.TransactionLogLastFullBackupIncorrectFormat; break;
                case TransactionLogIntegrityFailureException exc: reason = IssueReason.TransactionLogIntegrityFailure; break;
                case DatabaseIsInTheMiddleOfRestoreException exc: reason = IssueReason.DatabaseIsInTheMiddleOfRestore; break;
                // UnauthorizedAccessException is the general .NET type, so any such exception that
                // reaches this check reports FileAccessError, wherever it was thrown.
                case UnauthorizedAccessException exc: reason = IssueReason.FileAccessError; break;
                case DatabaseIsDamagedException exc: reason = IssueReason.DatabaseIsDamaged; break;
                case SynchDatabaseIsLockedException exc: reason = IssueReason.SynchDatabaseIsLocked; break;
                // Any System.Data.SQLite error not matched above maps to SynchDatabaseProblem.
                case System.Data.SQLite.SQLiteException exc: reason = IssueReason.SynchDatabaseProblem; break;
                case DatabaseServerProblemException exc: reason = IssueReason.DatabaseServerProblem; break;

                default: reason = IssueReason.UnknownProblem; return false;
            }
            return true;
        }

        private static bool IsPostgresDumpIssue(Exception ex, out IssueReason reason)
        {
            switch (ex)
            {
                case ServerDoesNotSupportSslException exc: reason = IssueReason.ServerDoesNotSupportSslException; break;
                // Matched, so the search stops, yet the reason stays UnknownProblem.
                case PostgresUnknownDumpProcessException exc: reason = IssueReason.UnknownProblem; break;
                case DataBaseNotFoundException exc: reason = IssueReason.DatabaseNotFound; break;
                // This is the System.Security.Authentication type, and it gets the same reason as
                // the authentication cases in the connection check.
                case InvalidCredentialException exc: reason = IssueReason.DatabaseAuthenticationProblem; break;
                case PostgresDumpFilesMissingException exc: reason = IssueReason.PostgresDumpFilesMissing; break;
                case PostgresServerVersionNotSupportedException exc: reason = IssueReason.PostgresServerVersionNotSupported; break;

                default: reason = IssueReason.UnknownProblem; return false;
            }
            return true;
        }
    }

}
