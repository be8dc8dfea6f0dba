/*
 * Exception types whose messages come from the localized Resource class; several also keep the
 * original failure as the inner exception.
 */
using System;
using Languages;

namespace MSSqlServerBackup.Exceptions
{
	public class DatabaseAlreadyExistsExceptions : Exception
	{
		/// <summary>
		/// The null check means a missing resource string gives an empty message rather than
		/// Exception's default message text.
		/// </summary>
		public DatabaseAlreadyExistsExceptions() : base(Resource.DatabaseAlreadyExistsInfo ?? string.Empty)
		{

		}
	}


	public class GivenDiffFileNotApplicableException : Exception
	{
		public GivenDiffFileNotApplicableException() : base(Resource.DiffFileNotApplicableInfo ?? string.Empty)
		{

		}
	}

	class ServerConnectionFailedException : Exception
	{
		public ServerConnectionFailedException(Exception inner) : base(Resource.ServerConnectionFailedInfo, inner)
		{

		}
	}
	public class WrongBackupFileTypeException : Exception
	{

		public WrongBackupFileTypeException() : base(Resource.WrongBackupFileTypeInfo)
		{
		}

	}


	public class LackOfPermissionsException : Exception
	{

		/// <summary>
		/// The caller's text does not become Message; Message comes from the resource, and the
		/// caller's text is kept as the inner exception's Message.
		/// </summary>
		public LackOfPermissionsException(string message) : base(Resource.LackOfPermissionsInfo, new Exception(message)) 
		{

		}

	}


	public class BackupFileVerificationFailedException : Exception
	{

		/// <summary>
		/// Same pattern as LackOfPermissionsException: the resource text is the message, and the
		/// verifier's detail goes into a new inner exception.
		/// </summary>
		public BackupFileVerificationFailedException(string message) : base(Resource.BackupFileVerificationFailedInfo, new Exception(message))
		{
	
		}

	}

	public class BackupVersionNotCompatibleException : Exception
	{

		/// <summary>
		/// string.Format fills the resource's placeholders in order, backup version first and
		/// server version second; it throws FormatException if the resource text refers to a third
		/// argument.
		/// </summary>
		public BackupVersionNotCompatibleException(string backupVersion, string serverVersion) : base(string.Format(Resource.BackupVersionNotCompatibleInfo, backupVersion, serverVersion))
		{
		}

	}

	public class IncompatibleFamilyException : Exception
	{

		public IncompatibleFamilyException(Exception inner) : base(Resource.IncompatibleFamilyInfo, inner)
		{
		}
	}

	public class NoPrivilagesToOpenFileException : Exception
	{

		public NoPrivilagesToOpenFileException(Exception inner) : base(Resource.NoPrivilagesToOpenFileInfo, inner)
		{
		}
	}

	class ZipFileDecompressErrorException : Exception
	{

		public ZipFileDecompressErrorException(Exception inner) : base(Resource.ZipFileDecompressErrorInfo, inner)
		{
		}
	}


	class TransferStoppedException : Exception
	{
		/// <summary>
		/// The null check keeps the message empty instead of the default text when the resource
		/// entry is missing.
		/// </summary>
		public TransferStoppedException() : base(Resource.TransferStoppedInfo ?? string.Empty)
		{
		}
	}
}
