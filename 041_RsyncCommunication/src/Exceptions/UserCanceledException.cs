/*
 * RemoteException but not an RSyncException, raised bare or around an inner exception, both with
 * an empty message; the public serialization constructor restores a serialized instance.
 */
using CoreStructure.RemoteCommunication.Exceptions;
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class UserCanceledException : RemoteException
    {
        #region Constructor
        public UserCanceledException(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }

        public UserCanceledException(Exception innerException) : base(string.Empty,innerException)
        {
        }

        public UserCanceledException() : base(string.Empty)
        {

        }
        #endregion
    }
}
