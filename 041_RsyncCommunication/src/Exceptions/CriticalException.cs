/*
 * RemoteException that, unlike most types here, takes a caller-written message, alone or with an
 * inner exception; the SerializationInfo constructor restores a serialized instance.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class CriticalException : RemoteException
    {
        #region Constructor
        public CriticalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public CriticalException(string message):base(message)
        {
        }
        public CriticalException(string message, Exception innerException) : base(message,innerException)
        {
        }
        #endregion
    }
}
