/*
 * Remote-side file-not-found error, separate from the System.IO and source-access types of the
 * same name; catching it also catches FileParentNotFoundException, which derives from it.
 */
using System;
using System.Runtime.Serialization;
namespace CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions
{
	[Serializable]
	public class FileNotFoundException : RemoteFileSystemException
	{
		protected FileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public FileNotFoundException(string message) : base(message)
		{
		}

		public FileNotFoundException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
