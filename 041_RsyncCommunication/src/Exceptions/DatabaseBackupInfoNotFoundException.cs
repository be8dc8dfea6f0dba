/*
 * RemoteException subtype that can be raised bare or around an inner exception, both with an empty
 * message, or rebuilt from serialized data. It stores nothing beyond what the base keeps.
 */
using CoreStructure.RemoteCommunication.Exceptions;
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class DatabaseBackupInfoNotFoundException : RemoteException
    {
        #region Constructor
        public DatabaseBackupInfoNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public DatabaseBackupInfoNotFoundException(Exception innerException) : base(string.Empty, innerException)
        {
        }

        public DatabaseBackupInfoNotFoundException() : base(string.Empty)
        {
        }
        #endregion
    }
}
