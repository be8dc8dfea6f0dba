/*
 * Database exception carrying the remote path that was rejected, optionally with a message and an
 * inner exception.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
    public class WrongRemotePathException : IBardDatabaseException
    {
        public readonly IBardVisualRemotePath RemotePath;

        /// <summary>
        /// RemotePath is not restored from serialization data and stays null.
        /// </summary>
        protected WrongRemotePathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Without a message, Exception supplies its default text.
        /// </summary>
        public WrongRemotePathException(IBardVisualRemotePath remotePath)
        {
            RemotePath = remotePath;
        }

        public WrongRemotePathException(IBardVisualRemotePath remotePath, string message)
            : base(message)
        {
            RemotePath = remotePath;
        }

        public WrongRemotePathException(IBardVisualRemotePath remotePath, string message, Exception innerException)
            : base(message, innerException)
        {
            RemotePath = remotePath;
        }
    }
}
