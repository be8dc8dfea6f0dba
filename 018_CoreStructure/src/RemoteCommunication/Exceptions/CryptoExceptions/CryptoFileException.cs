/*
 * Reports a file-level encryption failure; both public constructors use the same fixed message and
 * differ only in whether an inner exception is attached.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions
{
	[Serializable]
	public class CryptoFileException : CryptoException
	{
		protected CryptoFileException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public CryptoFileException(Exception innerException) : base("EncryptionFileError", innerException)
		{
		}
		public CryptoFileException() : base("EncryptionFileError", null)
		{
		}
	}
}
