/*
 * An exception type that can carry the server version and the PgDumpVersion string beside the
 * message. Both stay null unless the three-argument constructor is used.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresServerVersionNotSupportedException : Exception
    {
        public PostgresServerVersionNotSupportedException() { }

        public PostgresServerVersionNotSupportedException(string message)
            : base(message) { }

        public PostgresServerVersionNotSupportedException(string serverVersion, string pgDumpVersion, string message)
            : base(message)
        {
            ServerVersion = serverVersion;
            PgDumpVersion = pgDumpVersion;
        }

        public string ServerVersion { get; }
        public string PgDumpVersion { get; }
    }
}
