using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    /// <summary>
    /// Raised when an established connection drops; it is a RemoteException but not an
    /// RSyncException. It is the core's ConnectionLostException too, which the callers outside the
    /// sessions catch.
    /// </summary>
    public class ConnectionLostException : CoreStructure.RemoteCommunication.Exceptions.ConnectionLostException
    {
        #region Constructor
        public ConnectionLostException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The message is empty; the underlying socket or stream error is the inner exception.
        /// </summary>
        public ConnectionLostException(Exception innerException) : base(innerException)
        {
        }
        #endregion
    }
}
