/*
 * Declares a service layer over backup task configuration. Listing returns IDatabaseBackupTask
 * objects, while lookups by server, database name or id return BackupTasks records. UpdateTaskData
 * accepts either kind. The service also adds and removes tasks and databases excluded from backup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices
{
    public interface IDatabaseBackupService
    {
        Task<List<IDatabaseBackupTask>> GetAllTasks();
        Task<BackupTasks> GetTaskFromServer(String serverName, String dbName);
        Task<BackupTasks> GetTaskFromServer(long idOnServer);
        Task<BackupTasks> AddNewTask(BackupTasks databaseBackupTask);
        Task UpdateTaskData(BackupTasks backupTask);
        Task UpdateTaskData(IDatabaseBackupTask databaseBackupTask);
        Task RemoveTask(long backupTaskId);
        Task<ExcludedFromBackupDatabases> AddNewExcludedFromBackupDatabase(ExcludedFromBackupDatabases excludedFromBackupDatabases);
        Task RemoveExcludedFromBackupDatabase(long excludedFromBackupDatabaseId);

        Task<BackupTasks> GetBackupTask(long backupRemoteId);

        /// <summary>
        /// Takes the same remote id as GetBackupTask but returns the task as an IDatabaseBackupTask
        /// rather than a BackupTasks record.
        /// </summary>
        Task<IDatabaseBackupTask> GetDatabaseBackupTask(long backupRemoteId);

        Task<BackupTasks> GetServerTask(string serverName);
    }
}
