/*
 * Classifies SQL Server exceptions for the backup workflow. Some methods are predicates that test
 * an exception's Number or message text. Others translate an exception into a domain exception,
 * which DetermineIssueReasonForException then passes to BackupExceptionHandler for an issue
 * reason. Translation checks in a fixed order and stops at the first match: database not found,
 * then message-based checks in DetermineDumpWriteException, then the number table in
 * DetermineServerSideException. When nothing matches, the result is null rather than an exception.
 * Most public predicates return false for a null argument, and the private certificate checks rely
 * on their callers to test for null first.
 */
using System;
using System.Text.RegularExpressions;
using CoreStructure.MultiDatabaseBackup.Models;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using Microsoft.Data.SqlClient;
using MSSqlServerBackup.Exceptions;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public static class SqlExceptionChecker
{
    private const int CertificateNameMismatchErrorNumber = -2146893022;
    private const int CertificateUntrustedRootErrorNumber = -2146893019;
    private const int CertificateExpiredErrorNumber = -2146893016;

    private const int DatabaseDoesNotExistErrorNumber = 911;
    private const int DatabaseCouldNotBeFoundErrorNumber = 2520;

    private const int DbccCheckPermissionDeniedErrorNumber = 7983;

    /// <summary>
    /// Walks the InnerException chain and stops at the first SqlException found. Only that one's
    /// Number decides the result, and deeper SqlExceptions are not examined. For example, a wrapper
    /// around a SqlException numbered 7983 gives true. A chain with no SqlException gives false.
    /// </summary>
    public static bool IsDbccCheckPermissionError(Exception exception)
    {
        for (Exception? current = exception; current != null; current = current.InnerException)
        {
            if (current is SqlException sqlException)
            {
                return sqlException.Number == DbccCheckPermissionDeniedErrorNumber;
            }
        }

        return false;
    }

    /// <summary>
    /// Only a top-level SqlException is considered, because the `as` cast does not walk inner
    /// exceptions. Any other exception type gives null. No BackupInformationData is passed, so an
    /// OutOfTempSpaceException built here has no file path.
    /// </summary>
    public static IssueReason? DetermineIssueReasonForException(Exception exception)
    {
        Exception? determinedException = DetermineException(exception as SqlException);

        if (determinedException == null)
        {
            return null;
        }

        return BackupExceptionHandler.DecideIssueReasonForException(determinedException);
    }

    /// <summary>
    /// The database-not-found check runs first, then message checks, then the number table. For
    /// example, number 916 with "Login failed for user" in its message becomes
    /// SqlServerAuthenticationException, because message checks run before the table.
    /// </summary>
    public static Exception? DetermineException(SqlException? sqlException, BackupInformationData? data = null)
    {
        if (sqlException == null)
        {
            return null;
        }

        if (IsDatabaseNotFoundError(sqlException))
        {
            // The database name is taken from the first single-quoted text in the message, or is
            // empty when there is none.
            return new DatabaseNotFoundException(sqlException.Server, GetDatabaseNameFromMessage(sqlException), sqlException);
        }

        return DetermineDumpWriteException(sqlException, data)
               ?? DetermineServerSideException(sqlException);
    }

    /// <summary>
    /// Checks run in order and the first match returns. For example, a number 3201 exception whose
    /// message contains "Cannot open backup device" becomes a bare UnauthorizedAccessException
    /// before the access-denied check is reached. Some results carry sqlException.InnerException,
    /// which may be null, instead of sqlException itself.
    /// </summary>
    private static Exception? DetermineDumpWriteException(SqlException sqlException, BackupInformationData? data)
    {
        if (sqlException.Message.Contains(
                "Perform a full database backup by reissuing BACKUP DATABASE, omitting the WITH DIFFERENTIAL option") ||
            sqlException.Message.Contains("You can only perform a full backup"))
        {
            return new DifferentialBackupFailedException(sqlException);
        }

        if (IsDiskSpaceError(sqlException))
        {
            return new OutOfTempSpaceException(sqlException, data?.PathToFile);
        }

        if (sqlException.Message.Contains("cannot be opened because it is offline"))
        {
            // Offline is detected here by message text. The number table below also maps 942 to
            // the same exception type.
            return new DatabaseIsOfflineException(sqlException.InnerException);
        }

        if (sqlException.Message.Contains("Cannot open backup device"))
        {
            return new UnauthorizedAccessException();
        }

        if (IsTerminatingAbnormallyDueToFileDamageError(sqlException))
        {
            return new DatabaseIsDamagedException("Database file is damaged", sqlException.InnerException);
        }

        if (IsBackupDeviceAccessDeniedError(sqlException))
        {
            return new NoBackupPermissionException(sqlException.InnerException);
        }

        if (IsWriteOnOperationFailedError(sqlException))
        {
            return new UnauthorizedAccessException(sqlException.InnerException?.Message);
        }

        if (sqlException.Message.Contains("Login failed for user"))
        {
            return new SqlServerAuthenticationException(sqlException);
        }

        return null;
    }

    /// <summary>
    /// Maps a number to an exception type, and any number not listed gives null. It is reached only
    /// when no message-based rule in DetermineDumpWriteException matched.
    /// </summary>
    private static Exception? DetermineServerSideException(SqlException sqlException)
    {
        switch (sqlException.Number)
        {
            case -1:
                return new ServerConectionFailedException(sqlException.Server);
            case 916:
                return new NoBackupPermissionException(sqlException);
            case 4214:
                return new TransactionLogMissingLastFullBackupException(sqlException.InnerException);
            case 4208:
                return new InvalidRecoveryModelForDatabaseException(sqlException.InnerException);
            case 927:
                return new DatabaseIsInTheMiddleOfRestoreException(sqlException.InnerException);
            case 942:
                return new DatabaseIsOfflineException(sqlException);
            case 945:
                return new DatabaseIsDamagedException("Database is damaged", sqlException);
        }

        return null;
    }

    /// <summary>
    /// Any one of the three substrings is enough, and each is matched anywhere in the message,
    /// case-sensitively.
    /// </summary>
    private static bool IsDiskSpaceError(Exception e)
    {
        return e.Message.Contains("A nonrecoverable I/O error occurred on file")
               || e.Message.Contains("There is not enough space on the disk")
               || e.Message.Contains("112(");
    }

    /// <summary>
    /// Declared as an extension method but tolerates null, returning false instead of throwing.
    /// </summary>
    public static bool IsBackupPrivilegesError(this SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 300;
    }

    public static bool IsWriteOnOperationFailedError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 3202;
    }

    /// <summary>
    /// Requires both number 3201 and the substring "5(" anywhere in the message. Either one alone
    /// gives false.
    /// </summary>
    public static bool IsBackupDeviceAccessDeniedError(SqlException sqlException)
    {
        return IsBackupDeviceError(sqlException) && sqlException.Message.Contains("5(");
    }

    private static bool IsBackupDeviceError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 3201;
    }

    /// <summary>
    /// Differs from IsCertificateValidityOrValidationError only in not matching
    /// CertificateExpiredErrorNumber.
    /// </summary>
    public static bool IsSqlConnectionTargetOrCertificateError(SqlException sqlException)
    {
        return sqlException != null && 
               (IsInvalidTargetNameError(sqlException) || IsInvalidCertificateError(sqlException));
    }

    public static bool IsCertificateValidityOrValidationError(SqlException sqlException)
    {
        return sqlException != null &&
               (IsInvalidTargetNameError(sqlException) || IsInvalidCertificateError(sqlException) || IsExpiredCertificateError(sqlException));
    }

    /// <summary>
    /// These three private checks do not test for null. Each caller tests for null before calling
    /// them.
    /// </summary>
    private static bool IsInvalidTargetNameError(SqlException sqlException)
    {
        return sqlException.Number == CertificateNameMismatchErrorNumber;
    }

    private static bool IsInvalidCertificateError(SqlException sqlException)
    {
        return sqlException.Number == CertificateUntrustedRootErrorNumber;
    }

    private static bool IsExpiredCertificateError(SqlException sqlException)
    {
        return sqlException.Number == CertificateExpiredErrorNumber;
    }

    public static bool IsTerminatingAbnormallyError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 3013;
    }

    /// <summary>
    /// Requires number 3013 and the substring "failed: 23". A 3013 exception without that text
    /// gives false.
    /// </summary>
    public static bool IsTerminatingAbnormallyDueToFileDamageError(SqlException sqlException)
    {
        return IsTerminatingAbnormallyError(sqlException) && IsDatabaseFileDamageError(sqlException);
    }

    private static bool IsDatabaseFileDamageError(SqlException sqlException)
    {
        return sqlException.Message.Contains("failed: 23");
    }

    public static bool IsInvalidLoginCredentialsError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 18456;
    }

    public static bool IsDatabaseCannotBeOpenedError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 945;
    }

    public static bool IsCompressionError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Message.Contains("BACKUP DATABASE WITH COMPRESSION is not supported");
    }

    public static bool IsDatabaseOfflineError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 942;
    }

    /// <summary>
    /// Either of the two numbers counts. DetermineException tests this before any other
    /// classification.
    /// </summary>
    public static bool IsDatabaseNotFoundError(SqlException sqlException)
    {
        return sqlException != null && 
               (sqlException.Number == DatabaseDoesNotExistErrorNumber || sqlException.Number == DatabaseCouldNotBeFoundErrorNumber);
    }

    /// <summary>
    /// Takes the first run of characters between single quotes. For example, a message containing
    /// 'Sales' and later 'dbo' yields "Sales". A message without quotes yields an empty string.
    /// </summary>
    private static string GetDatabaseNameFromMessage(SqlException sqlException)
    {
        Match match = Regex.Match(sqlException.Message, """'([^']+)'""");

        return match.Success ? match.Groups[1].Value : string.Empty;
    }

    public static bool IsNoBackupPrivilegesError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 916;
    }

    public static bool IsServerNotFoundOrNotAccessibleError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == -1;
    }

    public static bool IsDatabaseNotFoundOrAccessDeniedError(SqlException sqlException)
    {
        return sqlException != null && sqlException.Number == 5011;
    }
}
