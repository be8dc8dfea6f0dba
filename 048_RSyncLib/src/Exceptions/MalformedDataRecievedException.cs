/*
 * Protocol exception for received data that cannot be decoded. It carries only a message.
 */
using System;
using System.Runtime.Serialization;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class MalformedDataRecievedException : RSyncProtocolException
    {
        protected MalformedDataRecievedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public MalformedDataRecievedException(string message) : base(message)
        {
        }
    }
}
