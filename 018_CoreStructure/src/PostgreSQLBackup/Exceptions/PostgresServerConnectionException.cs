/*
 * A distinct exception type carrying only an optional message, used where callers must tell this
 * failure apart.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresServerConnectionException : Exception
    {
        public PostgresServerConnectionException() { }
        public PostgresServerConnectionException(string message)
            : base(message)
        { }
    }
}
