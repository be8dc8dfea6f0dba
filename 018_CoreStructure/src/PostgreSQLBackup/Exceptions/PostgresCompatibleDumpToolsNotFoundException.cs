/*
 * A distinct exception type with an optional message and no extra data, so callers can catch this
 * case on its own.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresCompatibleDumpToolsNotFoundException : Exception
    {
        public PostgresCompatibleDumpToolsNotFoundException() { }
        public PostgresCompatibleDumpToolsNotFoundException(string message)
            : base(message)
        { }
    }
}
