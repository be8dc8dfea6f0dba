/*
 * An RSyncException that only wraps an inner exception under an empty message; the
 * SerializationInfo constructor restores a serialized instance.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class AuthorizationException : RSyncException
    {
        #region Constructor
        public AuthorizationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AuthorizationException(Exception innerException) : base(string.Empty, innerException)
        {
        }
        #endregion
    }
}
