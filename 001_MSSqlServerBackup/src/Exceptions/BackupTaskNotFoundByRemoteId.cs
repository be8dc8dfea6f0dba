/*
 * Holds the remote id of a backup task that could not be found and appends it to the fixed
 * message, e.g. "backup task not found by backupTaskRemoteId. Remote Id: 42".
 */
using System;

namespace MSSqlServerBackup.Exceptions 
{
	internal class BackupTaskNotFoundByRemoteId : Exception
	{
		private readonly long _backupTaskRemoteId;

		public BackupTaskNotFoundByRemoteId(long backupTaskRemoteId) : base ("backup task not found by backupTaskRemoteId")
		{
			_backupTaskRemoteId = backupTaskRemoteId;
		}

		public override string Message => $"{base.Message}. Remote Id: {_backupTaskRemoteId}";
	}
}
