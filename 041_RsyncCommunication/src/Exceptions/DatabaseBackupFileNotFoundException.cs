/*
 * RemoteException subtype, outside the RSyncException branch, that wraps an inner exception under
 * an empty message; the other constructor rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class DatabaseBackupFileNotFoundException : RemoteException
    {
        #region Constructor
        public DatabaseBackupFileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public DatabaseBackupFileNotFoundException(Exception innerException) : base(string.Empty, innerException)
        {
        }
        #endregion
    }
}
