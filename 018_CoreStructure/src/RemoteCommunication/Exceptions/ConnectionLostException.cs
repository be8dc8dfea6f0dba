/*
 * Signals a lost remote connection; the wrapping constructor passes an empty message, so the
 * detail lives only in the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions
{
	[Serializable]
	public class ConnectionLostException : RemoteException
	{
		public ConnectionLostException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public ConnectionLostException(Exception innerException) : base("", innerException)
		{
		}
	}
}
