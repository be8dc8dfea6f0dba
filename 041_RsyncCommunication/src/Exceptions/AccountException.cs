/*
 * Serializable exception for account-related failures, with standard constructors that pass
 * straight to the base; AccountExpiredException derives from it.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    [Serializable]
    public class AccountException : CriticalException
    {
        public AccountException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AccountException(string message) : base(message) { }

        public AccountException(string message, Exception innerException) : base(message, innerException) { }
    }
}
