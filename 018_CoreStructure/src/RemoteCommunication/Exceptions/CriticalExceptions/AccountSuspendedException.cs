/*
 * Derives from CriticalException directly rather than from AccountException, so a catch for
 * AccountException does not take it. The parameterless form uses the fixed text
 * AccountSuspendedHeader.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class AccountSuspendedException : CriticalException
    {
        public AccountSuspendedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AccountSuspendedException():base("AccountSuspendedHeader")
        {
        }

        public AccountSuspendedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
