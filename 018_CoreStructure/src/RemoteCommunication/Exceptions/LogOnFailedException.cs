/*
 * Reports a failed remote log-on with caller-supplied text; the public serialization constructor
 * lets the runtime rebuild it from stored data.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions
{
    [Serializable]
	public class LogOnFailedException : RemoteException
	{

		public LogOnFailedException(string message) : base(message)
		{
		}

		public LogOnFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
