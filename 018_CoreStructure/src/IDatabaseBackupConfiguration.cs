/*
 * Disposable store of database backup configuration. It adds, updates, looks up and removes backup
 * tasks and per-server backup tasks, and it can also change compression and update only the
 * last-backup info. The schedule members are marked obsolete with a note limiting them to
 * migration, so any use raises a compiler warning.
 */
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System;
using System.Collections.Generic;

namespace CoreStructure
{
    public interface IDatabaseBackupConfiguration : IDisposable
    {
        /// <summary>
        /// Takes a credentials store along with the task, and returns a task object that callers
        /// should use from then on.
        /// </summary>
        IDatabaseBackupTask AddNewTask(IDatabaseBackupTask backupTask, ICredentialsStore credentialsStore);
        IDatabaseServerTask AddServerBackup(IDatabaseServerTask serverTask);
        List<IDatabaseBackupTask> GetAllTasks();
        IDatabaseBackupTask GetTaskFromServer(string servName, string dbName);
        IDatabaseBackupTask GetTaskFromServer(long idOnServer);
        ICollection<IDatabaseBackupTask> GetAllTasksFromServer(string serverName);
        void UpdateTaskData(IDatabaseBackupTask task);
        void UpdateServerBackupTask(IDatabaseServerTask task);
        void RemoveTask(IDatabaseBackupTask task);
        void UpdateLastBackupInfoOnly(IDatabaseBackupTask task);

        [Obsolete("Tylko do migracji")]
        ProfiledItemsCollection<DBBackupScheduleData> GetAllSchedules();
        [Obsolete("Tylko do migracji")]
        void RemoveSchedule(DBBackupScheduleData schedule);
        void SetCompression(IDatabaseBackupTask task, bool compression);
        IDatabaseServerTask GetServerTask(string serverName);
        ICollection<IDatabaseServerTask> GetAllServerTasks();
        /// <summary>
        /// The global:: prefix resolves MSSqlServerBackup from the root namespace rather than from
        /// CoreStructure.MSSqlServerBackup.
        /// </summary>
        global::MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask GetTask(long backupRemoteId);
    }
}
