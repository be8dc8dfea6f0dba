/*
 * Marks a failure to obtain folder details, with a fixed message and the underlying cause as inner
 * exception, and stays serializable through its RemoteException base.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception
{
    [Serializable]
    public class CannotRetrieveFolderDataException : RemoteException
    {
        /// <summary>
        /// Deserialization constructor that a [Serializable] exception type needs.
        /// </summary>
        protected CannotRetrieveFolderDataException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public CannotRetrieveFolderDataException(System.Exception innerException) : base("Unable to obtain the folder details", innerException)
        {
        }
    }
}
