/*
 * The serializable base for most exceptions in this namespace. It derives from RemoteException and
 * only forwards message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class CriticalException : RemoteException
    {
        public CriticalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public CriticalException(string message)
            : base(message)
        {
        }

        public CriticalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
