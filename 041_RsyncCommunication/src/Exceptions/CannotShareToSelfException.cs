/*
 * A RemoteException but not an RSyncException, so catch blocks for RSyncException miss it. It
 * wraps an inner exception with an empty message or is restored from serialized data.
 */
using CoreStructure.RemoteCommunication.Exceptions;
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class CannotShareToSelfException : RemoteException
    {
        #region Constructor
        public CannotShareToSelfException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public CannotShareToSelfException(Exception innerException) : base(string.Empty, innerException)
        {
        }
        #endregion
    }
}
