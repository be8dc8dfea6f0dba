/*
 * Abstract root of the remote-communication exceptions, forwarding message, inner exception and
 * serialization data to Exception so one catch covers every subtype.
 */
using RSyncLib.Exceptions;
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions
{
	public abstract class RemoteException : Exception
	{
		protected RemoteException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public RemoteException(string message) : base(message)
		{
		}

		public RemoteException(string message, Exception innerException) : base(message, innerException)
		{
		}

		private ErrorPackageRecievedException baseException;

		/// <summary>
		/// Stores the received error package privately without setting a message, so Message falls
		/// back to the default Exception text.
		/// </summary>
		protected RemoteException(ErrorPackageRecievedException baseException)
		{
			this.baseException = baseException;
		}
	}
}
