/*
 * Declares the storage operations for multi-database backup tasks: insert, update, schedule,
 * retention, local backup path, filter, force-full-backup flag, server migration and delete. Most
 * members are asynchronous, but SetFilter and SetForceFullBackup are synchronous void methods.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using SynchDb.Models;
using SynchDb.MultiDatabaseBackup.Impl;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    public interface IMultiDbTaskRepository
    {
        Task<MultiDbTask> InsertMultiDbTask(IDbAccessOptions dbOptions, MultiDbTaskCreateModel model);

        /// <summary>
        /// Unlike the model-based overload below, this one takes an already loaded MultiDbTask and
        /// a list of BackupTasks to add to it.
        /// </summary>
        Task<MultiDbTask> UpdateMultiDbTask(IDbAccessOptions options, MultiDbTask model, List<BackupTasks> backupTasksToAdd);

        Task<MultiDbTask> UpdateMultiDbTask(IDbAccessOptions dbOptions, MultiDbTaskUpdateModel model);

        Task UpdateMultiDbTaskSchedule(IDbAccessOptions dbOptions, Guid taskId, Guid scheduleId);

        /// <summary>
        /// Takes no IDbAccessOptions, unlike its schedule sibling above.
        /// </summary>
        Task UpdateMultiDbTaskRetention(Guid taskId,
            RetentionApiModel retention);

        /// <summary>
        /// The dbOptions and cancellationToken arguments are both optional.
        /// </summary>
        Task UpdateMultiDbTaskLocalBackupPath(Guid taskId, string localBackupPath, bool forceFullBackupOnChildTasks, IDbAccessOptions dbOptions = null,
            CancellationToken cancellationToken = default);

        Task NormalizePostgresServerInfos(IDbAccessOptions dbOptions);
        void SetFilter(long multiDbId, long filterId, IDbAccessOptions context = null);
        /// <summary>
        /// Finds the task by its API Guid plus a database name and server, not by a local id. The
        /// nullable decimal carries the last transaction-log LSN.
        /// </summary>
        void SetForceFullBackup(Guid taskApiId, string dbName, string selectedServer, bool forceFullBackup,
            decimal? lastLsnTransactionLogBackup, IDbAccessOptions dbOptions = null);

        Task MigrateMultiDbTaskSqlServerServer(IDbAccessOptions dbOptions, long multiDbTaskId, long serverInfoId);

        Task DeleteMultiDbTask(IDbAccessOptions dbOptions, long multiDbTaskId);
    }
}
