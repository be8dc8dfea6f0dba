/*
 * An exception type with the three usual constructors. The two-argument form keeps the underlying
 * failure as InnerException, so its stack trace is preserved.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresDumpToolsCopyException : Exception
    {
        public PostgresDumpToolsCopyException() { }
        public PostgresDumpToolsCopyException(string message)
            : base(message)
        { }
        public PostgresDumpToolsCopyException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
