/*
 * Declares asynchronous storage for backup task records: listing all tasks or one server's tasks,
 * finding a task by server and database name or by id, adding, updating and removing tasks, and
 * adding or removing databases excluded from backup.
 */
using System.Collections.Generic;
using SynchDb.Models;
using System;
using System.Threading.Tasks;

namespace SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories
{
    public interface IDatabaseBackupRepository
    {
        Task<List<BackupTasks>> GetAllTasks();
        Task<BackupTasks> GetTaskFromServer(String serverName, String dbName);
        Task<BackupTasks> GetTaskFromServer(long idOnServer);
        Task<BackupTasks> AddNewTask(BackupTasks backupTask);
        Task UpdateTaskData(BackupTasks backupTask);
        Task RemoveTask(long backupTaskId);
        Task<List<BackupTasks>> GetServerTasks(String serverName);
        Task<BackupTasks> GetTask(long backupRemoteId);
        Task<ExcludedFromBackupDatabases> AddNewExcludedDatabase(ExcludedFromBackupDatabases excludedFromBackupDatabase);
        Task RemoveExcludedDatabase(long excludedFromBackupDatabaseId);
    }
}
