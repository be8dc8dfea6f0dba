/*
 * A separate exception type carrying only an optional message; catching it by type separates this
 * case from others.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresDumpToolsInUseException : Exception
    {
        public PostgresDumpToolsInUseException() { }
        public PostgresDumpToolsInUseException(string message)
            : base(message)
        { }
    }
}
