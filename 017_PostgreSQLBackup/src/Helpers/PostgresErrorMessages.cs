/*
 * Fixed text fragments of pg_dump, pg_restore and server output, kept as constants so matching
 * code compares the same literals.
 */
namespace PostgreSQLBackup.Helpers
{
    public static class PostgresErrorMessages
    {
        public const string PgRestoreErrorMessage = "pg_restore: error:";
        public const string PgDumpErrorMessage = "pg_dump: error:";
        public const string PgRestoreWarningMessage = "pg_restore: warning: errors ignored on restore: 1";
        public const string TransactionTimeoutCommandMessage = "Command was: SET transaction_timeout = 0;";
        public const string QueryExecutionErrorMessage = "could not execute query";
        public const string ServerVersionMismatchMessage = "aborting because of server version mismatch";
        /// <summary>
        /// PostgresExceptionMapper.ParseVersions searches for this marker; the server version
        /// follows it, up to the next semicolon.
        /// </summary>
        public const string DetailServerVersionToken = "server version:";
    }
}
