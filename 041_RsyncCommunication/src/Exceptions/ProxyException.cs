/*
 * RemoteException carrying a caller-supplied message, with or without an inner exception, plus a
 * public serialization constructor; it is not part of the RSyncException branch.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class ProxyException : RemoteException
    {
        #region Constructor
        public ProxyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public ProxyException(string message) : base(message)
        {
        }

        public ProxyException(string message, Exception innerException)
            : base(message, innerException)
        { }

        #endregion
    }
}
