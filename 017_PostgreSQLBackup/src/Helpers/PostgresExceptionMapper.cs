using System;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.PostgreSQLBackup.Helpers;
using MSSqlServerBackup.Exceptions;

namespace PostgreSQLBackup.Helpers
{
    /// <summary>
    /// Default PostgreSQL error → domain-exception translator for pg_dump and
    /// pg_restore. Both tools write their fatal errors with a tool-specific
    /// prefix; we strip the prefix, match a small set of well-known reasons, and throw
    /// the corresponding CoreStructure exception. Anything unmatched still throws a
    /// plain <see cref="Exception"/> carrying the original message so the caller never
    /// silently swallows an unknown failure.
    /// </summary>
    public class PostgresExceptionMapper : IPostgresExceptionMapper
    {
        // Marker preceding the pg_dump build version in the server-version-mismatch report.
        private const string PgDumpVersionToken = "pg_dump version:";

        /// <summary>
        /// Always throws, either a matched domain exception or a plain Exception with the full
        /// text. exString must begin with the tool prefix; shorter text makes Substring throw.
        /// </summary>
        public void MapExceptionForPgDump(string exString)
        {
            var trimmedEx = exString.Substring("pg_dump: error: ".Length);
            MapExceptionInternal(exString, trimmedEx);
            throw new Exception(exString);
        }

        public void MapExceptionForPgRestore(string exString)
        {
            var trimmedEx = exString.Substring("pg_restore: error: ".Length);
            MapExceptionInternal(exString, trimmedEx);
            throw new Exception(exString);
        }

        private static void MapExceptionInternal(string exString, string trimmedEx)
        {
            // The SSL case is recognized only when the text ends with exactly that line and its
            // CRLF. Any other connection text becomes PostgresServerConnectionException.
            if (trimmedEx.StartsWith("connection to server"))
            {
                if (trimmedEx.EndsWith("server does not support SSL, but SSL was required\r\n"))
                {
                    throw new ServerDoesNotSupportSslException();
                }
                throw new PostgresServerConnectionException(exString);
            }

            // Server returned a permission message; wording may be localized.
            if (trimmedEx.StartsWith("query failed: ERROR:  permission denied for table")
                || trimmedEx.Contains("odmowa dost"))
            {
                throw new NoBackupPermissionException(exString);
            }

            // Server version not supported by the dump tool; parsed for the version pair.
            if (trimmedEx.StartsWith("aborting because of server version mismatch"))
            {
                // Parses the full string, not the trimmed one. When parsing fails, both versions
                // arrive as null.
                ParseVersions(exString, out var serverVersion, out var pgDumpVersion);
                throw new PostgresServerVersionNotSupportedException(serverVersion, pgDumpVersion, exString);
            }
        }

        // Extracts both versions off the reply: `server version: X; <reason>. pg_dump version: Y`.
        // The server version is the value up to the semicolon. Either marker or the semicolon
        // absent leaves both nulls, never a partial pair.
        private static void ParseVersions(string raw, out string serverVersion, out string pgDumpVersion)
        {
            serverVersion = null;
            pgDumpVersion = null;
            if (string.IsNullOrEmpty(raw))
            {
                return;
            }

            int serverMarkerIndex = raw.IndexOf(PostgresErrorMessages.DetailServerVersionToken, StringComparison.Ordinal);
            int dumpMarkerIndex = raw.IndexOf(PgDumpVersionToken, StringComparison.Ordinal);
            if (serverMarkerIndex < 0 || dumpMarkerIndex < 0)
            {
                return;
            }

            int valueStart = serverMarkerIndex + PostgresErrorMessages.DetailServerVersionToken.Length;
            int semicolonIndex = raw.IndexOf(';', valueStart);
            if (semicolonIndex < 0)
            {
                return;
            }

            // For "server version: 16.2; ... pg_dump version: 15.4", this gives "16.2" and "15.4".
            serverVersion = raw.Substring(valueStart, semicolonIndex - valueStart).Trim();
            pgDumpVersion = ExtractToWhitespace(raw, dumpMarkerIndex + PgDumpVersionToken.Length);

            // No torn result: either both present, or pgDumpVersion unreadable leaves both null.
            if (pgDumpVersion == null)
            {
                serverVersion = null;
            }
        }

        private static string ExtractToWhitespace(string raw, int valueStart)
        {
            var tail = raw.Substring(valueStart).Trim();
            var parts = tail.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Takes the first whitespace-delimited token after the marker, or null if nothing
            // follows it.
            return parts.Length > 0 ? parts[0] : null;
        }
    }
}
