/*
 * Exception with no message or fields; its type alone tells callers what failed.
 */
namespace MSSqlServerBackup
{
    using System;

    public class DatabaseAuthenticationException : Exception
    {
        public DatabaseAuthenticationException()
        {
        }
    }
}
