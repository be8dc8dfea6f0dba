/*
 * Reports a missing encryption key; two constructors use one fixed message, with or without a
 * wrapped cause, and a third takes caller text instead.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions
{
	[Serializable]
	public class EncryptionKeyNotFound : CryptoException
	{
		protected EncryptionKeyNotFound(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public EncryptionKeyNotFound(Exception innerException) : base("EncryptionKeyNotFound", innerException)
		{
		}
		public EncryptionKeyNotFound() : base("EncryptionKeyNotFound", null)
		{
		}
		/// <summary>
		/// Replaces the fixed message with the caller's text and attaches no inner exception.
		/// </summary>
		public EncryptionKeyNotFound(string errMsg) : base(errMsg, null)
		{
		}
	}
}
