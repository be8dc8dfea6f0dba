/*
 * Direct RemoteException subtype that wraps any inner exception under an empty message. Unlike the
 * RSyncServerInternalException family, it copies no error code or id into Data itself.
 */
using System;

using CoreStructure.RemoteCommunication.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class CannotShareTwoFilesWithEqualNameToOneUserException:RemoteException
    {
        #region Constructor
        public CannotShareTwoFilesWithEqualNameToOneUserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public CannotShareTwoFilesWithEqualNameToOneUserException(Exception innerException):base(string.Empty,innerException)
        {
        }
        #endregion
    }
}
