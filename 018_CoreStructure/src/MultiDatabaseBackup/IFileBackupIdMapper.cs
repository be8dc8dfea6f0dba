/*
 * Maps a remote Guid to its local long id.
 */
using System;


namespace CoreStructure.MultiDatabaseBackup
{
	public interface IFileBackupIdMapper
	{
		long GetLocalId(Guid remoteId);
	}
}
