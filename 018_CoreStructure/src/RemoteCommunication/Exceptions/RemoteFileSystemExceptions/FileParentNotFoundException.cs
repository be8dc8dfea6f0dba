/*
 * Narrower remote not-found case for a missing parent; a catch for the remote
 * FileNotFoundException receives it too unless an earlier catch targets this type.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions
{
	[Serializable]
	public class FileParentNotFoundException : FileNotFoundException
	{
		protected FileParentNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public FileParentNotFoundException(string message) : base(message)
		{
		}

		public FileParentNotFoundException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
