/*
 * A serializable CriticalException subtype that requires a caller-supplied message. It also keeps
 * the constructor used during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class ClientVersionInvalidException : CriticalException
    {
        public ClientVersionInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ClientVersionInvalidException(string message) : base(message)
        {
        }
    }
}
