/*
 * A plain exception subtype with an optional message and no data of its own.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Exceptions
{
    public class ServerDoesNotSupportSslException : Exception
    {
        public ServerDoesNotSupportSslException() { }

        public ServerDoesNotSupportSslException(string message)
            : base(message) { }
    }
}
