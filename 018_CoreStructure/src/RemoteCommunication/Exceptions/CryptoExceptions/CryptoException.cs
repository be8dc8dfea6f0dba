/*
 * Base for encryption-related remote failures; the protected constructor lets subclasses be
 * rebuilt from serialization data, and the public one forwards caller text and cause.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions
{
	[Serializable]
	public class CryptoException : RemoteException
	{
		protected CryptoException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public CryptoException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}
}
