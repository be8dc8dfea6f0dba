/*
 * An exception subtype holding only an optional message, so handlers can single out this case by
 * type.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresUnknownDumpProcessException : Exception
    {
        public PostgresUnknownDumpProcessException() { }

        public PostgresUnknownDumpProcessException(string message)
            : base(message) { }
    }
}
