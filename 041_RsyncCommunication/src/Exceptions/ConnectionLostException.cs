using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    /// <summary>
    /// Raised when an established connection drops; it is a RemoteException but not an
    /// RSyncException.
    /// </summary>
    public class ConnectionLostException : RemoteException
    {
        #region Constructor
        public ConnectionLostException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The message is empty; the underlying socket or stream error is the inner exception.
        /// </summary>
        public ConnectionLostException(Exception innerException) : base(string.Empty, innerException)
        {
        }
        #endregion
    }
}
