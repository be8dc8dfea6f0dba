/*
 * Raised by RSyncSession when the server reports AuthenticationFailed, including when the retry
 * with a renewed session in Authenticate fails again; it wraps the error package exception.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    [Serializable]
    public class AuthenticationException : RSyncException
    {
        public AuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AuthenticationException(Exception innerException) : base(String.Empty, innerException) { }
    }
}
