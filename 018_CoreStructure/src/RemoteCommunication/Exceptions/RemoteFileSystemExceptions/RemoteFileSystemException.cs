/*
 * Abstract base for remote file-system errors, letting callers catch all such failures through one
 * type while they remain RemoteException instances.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions
{
	[Serializable]
	public abstract class RemoteFileSystemException : RemoteException
	{
		protected RemoteFileSystemException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public RemoteFileSystemException(string message) : base(message)
		{
		}

		public RemoteFileSystemException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
