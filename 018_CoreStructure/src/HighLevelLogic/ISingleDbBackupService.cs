/*
 * Manages single-database backup tasks. It lists, adds, updates and removes them, and reads the
 * newest occurrence for a backup. It maps a remote task id to its multi-database task id and adds
 * or removes excluded databases.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using Helpers;

namespace CoreStructure.HighLevelLogic
{
	public interface ISingleDbBackupService
	{
		IList<IDatabaseBackupTask> GetBackupTasks();
		/// <summary>
		/// The returned id is nullable, so callers must handle getting no id back.
		/// </summary>
		long? AddBackupTask(SingleDbBackupServiceModel backupRequest);
		Task UpdateBackupTask(SingleDbBackupServiceModel backupRequest);
		Task RemoveBackupTask(long backupTaskRemoteId);
		IBackupOccurence GetNewestBackupOccurence(long backupId);
		long? GetMultiDbTaskIdByBackupTaskRemoteId(long remoteBackupTaskId);
		long? AddExcludedDatabase(string databaseName);
		void RemoveExcludedDatabase(long excludedDatabaseId);
	}
}
