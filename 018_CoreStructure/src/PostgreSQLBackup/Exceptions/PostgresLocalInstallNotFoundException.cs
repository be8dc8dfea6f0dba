/*
 * An exception type that adds nothing beyond its name and an optional message passed to the base.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresLocalInstallNotFoundException : Exception
    {
        public PostgresLocalInstallNotFoundException() { }
        public PostgresLocalInstallNotFoundException(string message)
            : base(message)
        { }
    }
}
