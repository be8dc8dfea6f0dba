/*
 * A serializable CriticalException. The parameterless form uses a fixed English message, while the
 * two-argument overload takes any message and keeps the underlying cause as InnerException.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class RemoteApiAccessForbiddenException : CriticalException
    {
        public RemoteApiAccessForbiddenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RemoteApiAccessForbiddenException() : base("Remote api access forbidden")
        {
        }

        public RemoteApiAccessForbiddenException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
