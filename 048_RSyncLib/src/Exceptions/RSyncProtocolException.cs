/*
 * Common base for protocol failures, so callers can catch them together. The message-only
 * constructor passes a null inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class RSyncProtocolException : Exception
    {
        protected RSyncProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RSyncProtocolException(string message) : this(message, null)
        {
        }

        public RSyncProtocolException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
