/*
 * A plain exception subtype with an optional message and no extra fields; it exists so callers can
 * catch it by type.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresExternalProcessException : Exception
    {
        public PostgresExternalProcessException() { }
        public PostgresExternalProcessException(string message)
            : base(message)
        { }
    }
}
