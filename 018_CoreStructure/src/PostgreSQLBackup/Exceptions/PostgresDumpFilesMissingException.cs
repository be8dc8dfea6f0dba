/*
 * A marker exception with only a parameterless constructor, so Message stays the default text.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class PostgresDumpFilesMissingException : Exception
    {
        public PostgresDumpFilesMissingException() { }
    }
}
