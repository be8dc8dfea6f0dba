/*
 * Raised by RSyncSession when the server reports the AccountExpired error code; the error package
 * exception is kept as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    [Serializable]
    public class AccountExpiredException : AccountException
    {
        public AccountExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AccountExpiredException(Exception innerException) : base(String.Empty, innerException) { }
    }
}
