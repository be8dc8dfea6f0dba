/*
 * Declares backup task management that takes and returns API models. It reads, adds, updates and
 * removes file backups and network location backups. It also runs a backup for a multi-file task
 * with a run result, reads recent state, verifies a connection, changes retention and schedule,
 * and applies control actions. Remote backups are named by Guid, local ones by long ids.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.FileBackup;
using CoreStructure.ApiContracts.ApiResponses;
using ApiControllers;
using MSSqlServerBackup;

namespace CoreStructure.HighLevelLogic
{
    public interface IBackupsManager
	{
		Task<FileBackupApiGetModel> GetFileBackup(Guid backupId);
		Task<List<FileBackupApiGetModel>> GetFileBackups(IDbAccessOptions options = null);
		Task<FileBackupApiGetModel> AddFileBackup(AddFileBackupApiModel apiRequest);
		Task RemoveFileBackup(List<Guid> remoteBackupIds);
		/// <summary>
		/// Removes backups by local ids; the flag tells whether the task cleaner is the caller.
		/// </summary>
		Task RemoveFileBackup(List<long> localBackupIds, bool isTaskCleanerDelete = false);
		Task PerformFileBackup(long multiFileTaskId, TasksRunResult result);

		Task<FileBackupApiGetModel> AddNetworkLocationBackup(AddNetworkLocationApiRequest apiRequest);

		Task<RecentState> GetBackupState(Guid remoteId);

		/// <summary>
		/// Synchronous, unlike most members here, so callers block until the check ends.
		/// </summary>
		void CheckConnection(VerifyConnectionRequest request);

		Task<FileBackupApiGetModel> UpdateFileBackup(AddFileBackupApiModel apiRequest, Guid multiFileTaskId);

		Task<FileBackupApiGetModel> UpdateNetworkLocationBackup(AddNetworkLocationApiRequest apiRequest, Guid multiFileTaskId);

		Task UpdateRetention(RetentionApiModel retentionApiModel, Guid taskId, CancellationToken cancellationToken);

		Task EditFileTaskSchedule(EditMultiTaskScheduleRequest editMultiTaskScheduleRequest, Guid taskId);

		void BackupTaskControlAction(List<long> localFileBackupIds, TaskControlAction action);
	}
}
