/*
 * The base SQL Server backup exception that the connection-certificate and authentication errors
 * derive from, offering message, message-with-cause and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace MSSqlServerBackup.Exceptions
{
	[Serializable]
	public class SQLServerBackupException : Exception
	{
		public SQLServerBackupException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public SQLServerBackupException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public SQLServerBackupException(string message) : base(message)
		{
		}
	}
}
