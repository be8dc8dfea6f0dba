using System;
using System.Runtime.Serialization;
using CoreStructure.MSSqlServerBackup;
using Languages;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup.Exceptions
{
  #region Element And Database Exceptions

  /// <summary>
  /// Thrown when a looked-up element is absent; shares the base backup exception handling.
  /// </summary>
  [Serializable]
	public class ElementNotFoundException : SQLServerBackupException
	{
		public ElementNotFoundException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ElementNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ElementNotFoundException(string message) : base(message)
		{
		}
	}

	[Serializable]
	public class DatabaseBackupFailedException : SQLServerBackupException
	{
		public DatabaseBackupFailedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public DatabaseBackupFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public DatabaseBackupFailedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Two instances count as equal when their messages match, whatever their inner exceptions
		/// or stack traces.
		/// </summary>
		public bool Equals(DatabaseBackupFailedException other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return Equals(other.Message, Message);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			// An exact type match is required, so a subclass instance is never equal to this type
			// even with the same message.
			if (obj.GetType() != typeof(DatabaseBackupFailedException))
				return false;

			return Equals((DatabaseBackupFailedException)obj);
		}

		/// <summary>
		/// Hashes only the message, to stay consistent with Equals; a null message hashes to zero.
		/// </summary>
		public override int GetHashCode()
		{
			return Message != null ? Message.GetHashCode() : 0;
		}
	}

	[Serializable]
	public class DatabaseBackupAlreadyExistException : SQLServerBackupException
	{
    public DatabaseBackupAlreadyExistException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public DatabaseBackupAlreadyExistException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public DatabaseBackupAlreadyExistException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Derives from Exception rather than SQLServerBackupException and has no message, so it
	/// escapes handlers for the base backup type.
	/// </summary>
	public class SynchDatabaseIsLockedException : Exception
	{
        public SynchDatabaseIsLockedException()
		{
		}
    }

	/// <summary>
	/// Only a message constructor exists, so it cannot wrap an underlying I/O error.
	/// </summary>
	public class TemporaryDirectoryNotExistsException : SQLServerBackupException
	{
        public TemporaryDirectoryNotExistsException(string message) : base(message)
		{
		}
    }

    #endregion

    #region Transaction Log

    /// <summary>
    ///  Transaction log integrity failure.
    /// </summary>
    /// <remarks> Class represents a transaction log exception.</remarks>
    public class TransactionLogIntegrityFailureException : SQLServerBackupException
	{
		/// <summary>
		/// The parameterless and inner-exception constructors both use the fixed integrity-failure
		/// text.
		/// </summary>
		public TransactionLogIntegrityFailureException() :
			base("Transaction log integrity failure")
		{
		}

		/// <summary>
		///  Initializes a new instance of the exception.
		/// </summary>
		///  <param name="innerException"> The exception that caused this exception.</param>
		public TransactionLogIntegrityFailureException(Exception innerException) :
			base("Transaction log integrity failure", innerException)
		{
		}

		/// <summary>
		///  Initializes a new instance of the exception.
		///  @param message The exception message.
		/// </summary>
		public TransactionLogIntegrityFailureException(string message) :
			base(message)
		{
		}

		/// <summary>
		///  Initializes a new instance of the exception.
		///  @param info     The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.
		///  @param context The <see cref="StreamingContext" /> that contains contextual information about the source or destination.
		/// </summary>
		public TransactionLogIntegrityFailureException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Last full backup information has an incorrect format.
	/// </summary>
	/// <remarks> Class represents a transaction log exception.</remarks>
	public class TransactionLogLastFullBackupIncorrectFormatException : SQLServerBackupException
	{
		/// <summary>
		/// Fixed text used when the stored last full backup data cannot be parsed.
		/// </summary>
		public TransactionLogLastFullBackupIncorrectFormatException() :
			base("Transaction log last full backup incorrect format")
		{
		}

		/// <summary>
		/// Initializes a new instance of the exception.
		/// </summary>
		///  <param name="innerException"> The exception that caused this exception.</param>
		public TransactionLogLastFullBackupIncorrectFormatException(Exception innerException) :
			base("Transaction log last full backup incorrect format", innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the exception.
		/// @param message The exception message.
		/// </summary>
		public TransactionLogLastFullBackupIncorrectFormatException(string message) :
			base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the exception.
		/// @param info     The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.
		/// @param context The <see cref="StreamingContext" /> that contains contextual information about the source or destination.
		/// </summary>
		public TransactionLogLastFullBackupIncorrectFormatException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}
	}

	/// <summary>
	/// Default message comes from the resource table, unlike the sibling exceptions that use
	/// literal strings.
	/// </summary>
	[Serializable]
	public class TransactionLogMissingLastFullBackupException : SQLServerBackupException
	{
		/// <summary>
		///  Initializes a new instance of the exception.
		/// </summary>
		public TransactionLogMissingLastFullBackupException() :
			base(Resource.SQL_MissingFullBackupMessage)
		{
		}

		/// <summary>
		///  Initializes a new instance of the exception.
		///  @param innerException The exception that caused this exception.
		/// </summary>
		public TransactionLogMissingLastFullBackupException(Exception innerException) :
			base(Resource.SQL_MissingFullBackupMessage, innerException)
		{
		}
		/// <summary>
		/// Initializes a new instance of the exception.
		/// @param message The exception message.
		/// </summary>
		public TransactionLogMissingLastFullBackupException(string message) :
			base(message)
		{
		}

    /// <summary>
    ///  Initializes a new instance of the exception.
    ///  @param info              The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being
    ///              thrown.
    ///  @param context The <see cref="StreamingContext" /> that contains contextual information about the source or destination.
    /// </summary>
    public TransactionLogMissingLastFullBackupException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}
	}

  /// <summary>
  ///  Transaction log restore exception.
  /// </summary>
  public class TransactionLogRestoreException : Exception
  {
    /// <summary>
    /// The message is always the literal type name; details are only in the inner exception.
    /// </summary>
    public TransactionLogRestoreException(Exception asyncStatusLastException) : base("TransactionLogRestoreException", asyncStatusLastException)
    {
      
    }
  }
  #endregion
  #region Upload
  /// <summary>
  /// Derives from Exception with no message; callers detect a network-caused upload cancellation by
  /// type alone.
  /// </summary>
  public class UploadCancelledByNetworkErrorsException : Exception
  {
      public UploadCancelledByNetworkErrorsException()
      {
      }
  }

  #endregion
}
