/*
 * Exception types for SQL Server backup failures, such as a database that is damaged, offline,
 * missing, being restored, empty, or lacking permissions or temp space. Most derive from
 * SQLServerBackupException and pass their message and inner exception straight to it. Several take
 * a fixed English message, a message from Resource, or just a server or database name. Some also
 * have a SerializationInfo constructor that forwards to the base type. DatabaseNotFoundException
 * and OutOfTempSpaceException also expose the values they were built with as read-only properties.
 */
using System;
using System.Runtime.Serialization;
using Languages;

namespace MSSqlServerBackup.Exceptions
{
	public class ConnectionException : Exception
	{
		/// <summary>
		/// No message is passed, so Exception supplies its default text; the type alone tells the
		/// catcher what happened.
		/// </summary>
		public ConnectionException()
		{
		}
	}

	public class DatabaseBackupCancelledException : Exception
	{
		public DatabaseBackupCancelledException()
		{
		}
	}

	public class DatabaseIsDamagedException : SQLServerBackupException
	{

		/// <summary>
		/// The three constructors forward to the base type without any changes, so the caller
		/// decides the message text.
		/// </summary>
		public DatabaseIsDamagedException(string message) : base(message)
		{

		}

		public DatabaseIsDamagedException(string message, Exception innerException) : base(message, innerException)
		{

		}

		public DatabaseIsDamagedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	class DatabaseIsInTheMiddleOfRestoreException : SQLServerBackupException
	{
		public DatabaseIsInTheMiddleOfRestoreException(string message, Exception innerException) : base(message, innerException)
		{

		}

		public DatabaseIsInTheMiddleOfRestoreException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}

		public DatabaseIsInTheMiddleOfRestoreException(string message) : base(message)
		{

		}
		/// <summary>
		/// When only the cause is known, this fixed English text becomes the message and the cause
		/// is kept as the inner exception.
		/// </summary>
		public DatabaseIsInTheMiddleOfRestoreException(Exception innerException) : base("Database Cannot Be Opened. It is In The Middle of a Restore", innerException)
		{

		}

	}

	[Serializable]
	public class DatabaseIsOfflineException : SQLServerBackupException
	{
		public DatabaseIsOfflineException() : base("Database is offline")
		{
		}

		/// <summary>
		/// With only a cause, the message is taken from the SQL_MissingFullBackupMessage resource,
		/// the same entry used by the cause-only constructors of DifferentialBackupFailedException
		/// and NoBackupPermissionException.
		/// </summary>
		public DatabaseIsOfflineException(Exception innerException) : base(Resource.SQL_MissingFullBackupMessage, innerException)
		{

		}

		public DatabaseIsOfflineException(string message) : base(message)
		{

		}

		public DatabaseIsOfflineException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}
	public class DatabaseIsZeroException : Exception
	{
		/// <summary>
		/// The database name itself is the whole message, so a catcher reads Message to learn which
		/// database it was.
		/// </summary>
		public DatabaseIsZeroException(string databaseName) : base(databaseName)
		{
		}
	}

	/// <summary>
	/// The names are kept as separate properties so a handler does not have to parse the message;
	/// for ("SRV1", "Sales") the message is "Server name: SRV1 Database name: Sales".
	/// </summary>
	[Serializable]
	public class DatabaseNotFoundException : SQLServerBackupException
	{

		public string ServerName { get; }
		public string DatabaseName { get; }

		public DatabaseNotFoundException(string serverName, string databaseName) : base("Server name: " + serverName + " Database name: " + databaseName)
		{
			ServerName = serverName;
			DatabaseName = databaseName;
		}

		/// <summary>
		/// Builds the same message as the two-argument form and keeps the underlying failure as the
		/// inner exception.
		/// </summary>
		public DatabaseNotFoundException(string serverName, string databaseName, Exception innerException) : base("Server name: " + serverName + " Database name: " + databaseName, innerException)
		{
			ServerName = serverName;
			DatabaseName = databaseName;
		}
	}

	public class DatabaseServerProblemException : SQLServerBackupException
	{

		public DatabaseServerProblemException(string message) : base(message)
		{

		}

		public DatabaseServerProblemException(string message, Exception innerException) : base(message, innerException)
		{

		}

		public DatabaseServerProblemException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	public class DatabaseVerificationPermissionException : SQLServerBackupException
	{

		public DatabaseVerificationPermissionException(string message) : base(message)
		{

		}

		public DatabaseVerificationPermissionException(string message, Exception innerException) : base(message, innerException)
		{

		}

		public DatabaseVerificationPermissionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	public class DbIsZeroCheckException : Exception
	{
		/// <summary>
		/// Wraps whatever failed while checking whether a database is zero, using a fixed message,
		/// so the original error stays reachable through InnerException.
		/// </summary>
		public DbIsZeroCheckException(Exception ex) : base("An error occurred during database zero check.", ex)
		{
		}
	}

	[Serializable]
	public class DifferentialBackupFailedException : SQLServerBackupException
	{
		public DifferentialBackupFailedException() : base("Differential backup failed")
		{
		}

		/// <summary>
		/// Like DatabaseIsOfflineException, the cause-only form takes its message from the
		/// SQL_MissingFullBackupMessage resource.
		/// </summary>
		public DifferentialBackupFailedException(Exception innerException) : base(Resource.SQL_MissingFullBackupMessage, innerException)
		{

		}

		public DifferentialBackupFailedException(string message) : base(message)
		{

		}

		public DifferentialBackupFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	public class InvalidRecoveryModelForDatabaseException : SQLServerBackupException
	{

		public InvalidRecoveryModelForDatabaseException(string message, Exception innerException) : base(message, innerException)
		{

		}

		public InvalidRecoveryModelForDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}

		public InvalidRecoveryModelForDatabaseException(string message) : base(message)
		{

		}

		public InvalidRecoveryModelForDatabaseException(Exception innerException) : base("Invalid recovery model for database", innerException)
		{

		}

	}

	[Serializable]
	public class NoBackupPermissionException : SQLServerBackupException
	{
		public NoBackupPermissionException() : base("No backup permission")
		{
		}

		public NoBackupPermissionException(Exception innerException) : base(Resource.SQL_MissingFullBackupMessage, innerException)
		{

		}

		public NoBackupPermissionException(string message) : base(message)
		{

		}

		public NoBackupPermissionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	[Serializable]
	public class OutOfTempSpaceException : SQLServerBackupException
	{
		public string DumpFilePath { get; }

		/// <summary>
		/// The dump path is optional and stays null when the caller omits it; the message always
		/// comes from SQL_OutOfTempSpaceMessage.
		/// </summary>
		public OutOfTempSpaceException(Exception innerException, string dumpFilePath = null) : base(Resource.SQL_OutOfTempSpaceMessage, innerException)
		{
			DumpFilePath = dumpFilePath;
		}

		/// <summary>
		/// This constructor does not set DumpFilePath, so that property is null on any instance
		/// built through it.
		/// </summary>
		public OutOfTempSpaceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}

	[Serializable]
	public class ServerConectionFailedException : SQLServerBackupException
	{
		/// <summary>
		/// The server name is passed as the message, so Message holds only the name of the server
		/// that could not be reached.
		/// </summary>
		public ServerConectionFailedException(string serverName, Exception innerException) : base(serverName, innerException)
		{
		}

		/// <summary>
		/// Chains to the two-argument form with a null inner exception.
		/// </summary>
		public ServerConectionFailedException(string serverName) : this(serverName, null)
		{
		}

		public ServerConectionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}
}
