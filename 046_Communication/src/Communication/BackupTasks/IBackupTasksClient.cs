/*
 * Declares the asynchronous calls a backup-task client offers: creating, updating, migrating and
 * removing database and file tasks, starting and completing backups, reporting file diffs and
 * state, and reading restore points. Database backups are started by a list of task Guids and
 * completed by an occurrence identity, while file backups are completed and their diffs updated by
 * a backup Guid. Several calls take a CancellationToken and others do not, so only the former can
 * be cancelled by the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Communication.BackupTasks.Models;
using Communication.BackupTasks.Models.MultiFileTask;
using Communication.BackupTasks.Models.StartFileTask;
using Communication.PublicApi;
using SynchDb;

namespace Communication.BackupTasks
{
	public interface IBackupTasksClient
	{
		Task<StartBackupTaskInfoBackupTasksResponse> StartDatabaseBackups(IList<Guid> ids, CancellationToken cancellationToken);
		Task<StartFileTasksResponse> StartFileBackups(StartFileTasksRequest startFileTasksRequest);
		Task<UpdateBackupDiffsResponse> UpdateBackupDiffs(Guid backupId, UpdateBackupDiffsRequest updateBackupDiffsRequest);
		/// <summary>
		/// Only occurrenceId and state are required. The file list, Postgres config and root issues
		/// default to null, so a caller that omits them passes null for each.
		/// </summary>
		Task CompleteDatabaseBackup(MultiDbTaskOccurrenceIdentity occurrenceId, Status state, List<BackupFileInfo> backupFileInfos = null, PostgresConfigApiModel postgresConfig = null, List<BackupRootIssue> backupRootIssues = null);
		Task CompleteFileBackup(Guid backupId, Status state, List<BackupRootIssue> backupRootIssues = null);
		Task<BackupTasksAddMultiDbTaskResponse> AddMultiDbTask(AddMultiDbTaskAPIModel request, CancellationToken cancellationToken);
		/// <summary>
		/// Both this call and GetMultiDbTaskDatabases return a map keyed by database name, with one
		/// long per name.
		/// </summary>
		Task<IDictionary<string, long>> AddDatabasesToMultiDbTask(Guid taskId, List<string> databaseNames, List<string> systemDatabases);
		Task<IDictionary<string, long>> GetMultiDbTaskDatabases(Guid taskId);
		/// <summary>
		/// The local and network variants of add and update all return the same
		/// MultiFileTaskResponse shape.
		/// </summary>
		Task<MultiFileTaskResponse> AddFileBackupTask(AddFileBackupApiModel request, CancellationToken cancellationToken);
		Task<MultiFileTaskResponse> UpdateFileBackupTask(Guid id, AddFileBackupApiModel request, CancellationToken cancellationToken);
		Task<MultiFileTaskResponse> AddNetworkBackupTask(AddNetworkLocationApiRequest request, CancellationToken cancellationToken);
		Task<MultiFileTaskResponse> UpdateNetworkBackupTask(Guid id, AddNetworkLocationApiRequest request, CancellationToken cancellationToken);
		Task<BackupTasksAddMultiDbTaskResponse> UpdateMultiDbTask(Guid id, AddMultiDbTaskAPIModel request, CancellationToken cancellationToken);
		/// <summary>
		/// There are two overloads. This one removes several tasks by Guid, and the next removes
		/// one task by its long id.
		/// </summary>
		Task RemoveBackupTasks(IList<Guid> taskIds, CancellationToken cancellationToken);
		Task RemoveBackupTasks(long taskId, CancellationToken cancellationToken);
		Task AddActivityForBackupTask(Guid backupTaskId, Status.StatusOutcome outcome);
		Task SetBackupState(Guid backupId, Status.StatusType state);
		Task<DatabasesRestorePointResponse> GetRestorePointDatabase(Guid taskId, long restorePointId, CancellationToken cancellationToken);
		/// <summary>
		/// The task is named by Guid, and the restore point and the alternative backup file are
		/// named by long ids.
		/// </summary>
		Task<DatabaseRestorePoint> GetRestoreViaAlternativeBackup(Guid taskId, long restorePointId, long alternativeBackupRestoreFileId, CancellationToken cancellationToken);
		Task<FileRestorePointResponse> GetFileRestorePoint(Guid taskId, long restorePointId, CancellationToken cancellationToken);
		/// <summary>
		/// Takes the task id as a string, not a Guid, and yields a long file id.
		/// </summary>
		Task<long> GetFileIdFromTaskId(string taskId);
		/// <summary>
		/// The token comes first here and version second, unlike the other methods, where the token
		/// is last.
		/// </summary>
		Task<List<string>> GetBackupTasksIds(CancellationToken cancellationToken, string version);
		Task SetFileFilter(FileFilterApiModel filter, string taskId);
		Task<FileScheduleMigrationResponse> MigrateFilesSchedule(FileScheduleMigrationRequest request, CancellationToken cancellationToken);
		Task<TaskMigrationResponse> MigrateTasks(TaskMigrationRequest request, CancellationToken cancellationToken);
		Task<MultiFileTaskResponse> MigrateFileTasks(FileTaskMigrationRequest request, CancellationToken cancellationToken);
		Task UpdateMultiTaskSchedule(Guid taskId, Guid scheduleId, CancellationToken cancellationToken);
		Task<VerifyBackupFilesResponse> VerifyBackupFiles(Guid backupId, List<long> fileIds);
		Task<LocalBackupFilesInfo> GetRemoteFilesFromRestorePointsAsync(Guid taskUuid);
		/// <summary>
		/// Returns one RemoteTaskStatus per task Guid.
		/// </summary>
		Task<Dictionary<Guid, RemoteTaskStatus>> GetTasksStates();
	}
}
