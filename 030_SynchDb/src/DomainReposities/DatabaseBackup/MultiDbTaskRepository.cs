/*
 * Stores and changes multi-database backup tasks through EF Core: creating them from a create
 * model, editing their fields, child backup tasks, schedule, filter, Postgres config, retention
 * and local path, and deleting them with their dependent rows. Each public method other than the
 * constructor takes a write lock on the tables it changes, gets a context from the given options,
 * saves, and releases the lock when the `using var` goes out of scope. Several update methods
 * detach the task after saving, so the returned object is no longer tracked by that context. The
 * model-based update passes the filter and the Postgres config to two private helpers that share
 * one rule: delete, edit in place, keep null, or attach new.
 */
using CoreStructure;
using Helpers;
using Microsoft.EntityFrameworkCore;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using SynchDb.Models.NewSchedules;
using NLog;
using SynchDb.MultiDatabaseBackup.Impl;
using ApiControllers;
using System.ComponentModel.DataAnnotations;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    /// <summary>
    /// `_lockManager`, `_logger` and `GetContext` come from DomainRepositoryBase.
    /// </summary>
    public class MultiDbTaskRepository : DomainRepositoryBase, IMultiDbTaskRepository
    {
        public MultiDbTaskRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {
        }

        public async Task<MultiDbTask> InsertMultiDbTask(IDbAccessOptions dbOptions, MultiDbTaskCreateModel model)
        {
            // Schedules is locked as well because the chosen schedule is read and linked below.
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.BackupTask, TableType.Schedules));

            var dbContext = GetContext(dbOptions);

            NewSchedule schedule = null;

            if (model.ScheduleId.HasValue)
                schedule = dbContext.NewSchedules.Single(x => x.NewScheduleId == model.ScheduleId);
            DatabaseBackupFilter filter = null;
            if (model.FilterId.HasValue)
                filter = dbContext.DatabaseBackupFilters.FirstOrDefault(x => x.Id == model.FilterId);

            PostgresConfig postgresConfig = null;

            if (model.PostgresConfigId.HasValue)
            {
                postgresConfig = await dbContext.PostgresConfigs.FirstOrDefaultAsync(x => x.Id == model.PostgresConfigId);
            }

            ServerInfoSqlServer serverInfoSqlServer = null;
            if (model.ServerInfoSqlServerId.HasValue)
            {
                serverInfoSqlServer = await dbContext.ServerInfoSqlServers.FirstOrDefaultAsync(x => x.Id == model.ServerInfoSqlServerId);
            }

            ServerInfoPostgres serverInfoPostgres = null;
            if (model.ServerInfoPostgresId.HasValue)
            {
                serverInfoPostgres = await dbContext.ServerInfoPostgres.FirstOrDefaultAsync(x => x.Id == model.ServerInfoPostgresId);
            }

            // Contains becomes an SQL IN list. Ids with no matching row are dropped here, and the
            // same happens to excluded-database ids on the next line.
            var retrievedBackupTasks = await dbContext.BackupTasks.Where(x => model.DatabasebackupIds.Contains(x.Id)).ToListAsync();
            var excludedDatabases = await dbContext.ExcludedFromBackupDatabases.Where(x => model.ExcludedDatabaseIds.Contains(x.Id)).ToListAsync();

            var retrievedBackupTaskIds = retrievedBackupTasks.Select(x => x.Id).ToImmutableList();

            // A count mismatch only logs a warning, and the task is still created with the rows
            // that were found. Example: ids [1,2,3] with rows 1 and 3 gives 2 ≠ 3, and Except
            // reports 2. Duplicate ids such as [1,1] also trip this check (1 ≠ 2), yet Except then
            // reports nothing.
            if (retrievedBackupTaskIds.Count != model.DatabasebackupIds.Count)
            {
                var backupsNotExisting = model.DatabasebackupIds.Except(retrievedBackupTaskIds);

                _logger.Warn("{message} {backupIdsWhichWereNotFound}", $"backup tasks not found", backupsNotExisting);
            }

            // New tasks always start Active. Retention is copied field by field into a fresh
            // DbRetention, so a null model.Retention throws here.
            var task = new MultiDbTask()
            {
                Name = model.Name,
                Active = true,
                BackupTasks = retrievedBackupTasks,
                ExcludedFromBackupDatabases = excludedDatabases,
                Schedules = schedule,
                Filter = filter,
                ApiID = model.ApiId,
                Authentication = model.Authentication,
                Encryption = model.Encryption,
                Scope = model.Scope,
                Retention = new DbRetention
                {
                    Type = model.Retention.Type,
                    NumberOfBackups = model.Retention.NumberOfBackups,
                    NumberOfDifferentialBackups = model.Retention.NumberOfDifferentialBackups,
                    NumberOfFullBackups = model.Retention.NumberOfFullBackups,
                    NumberOfBackupsWithTransactionLogBackups = model.Retention.NumberOfBackupsWithTransactionLogBackups
                },
                Description = model.Description,
                BackupsNb = model.BackupsNb,
                CredentialsId = model.CredentialId,
                DeleteMissingDatabasesFromTask = model.DeleteMissingDatabasesFromTask,
                LocalBackupPath = model.LocalBackupPath,
                DbIntegrityCheck = model.DbIntegrityCheck,
                DbIsZeroCheck = model.DbIsZeroCheck,
                TaskSource = model.TaskSource,
                ServerInfoSqlServer = serverInfoSqlServer,
                ServerInfoPostgres = serverInfoPostgres,
                PostgresConfig = postgresConfig
            };

            // The new task and its linked rows go in with one SaveChangesAsync, which also fills
            // the generated Id on the returned task.
            await dbContext.MultiDbTasks.AddAsync(task);
            await dbContext.SaveChangesAsync();

            return task;
        }

        /// <summary>
        /// Appends backupTasksToAdd to the given task. Each one is linked on both sides and
        /// explicitly marked Added, so SaveChangesAsync inserts it as a new row. Afterwards the
        /// context stops tracking model.
        /// </summary>
        public async Task<MultiDbTask> UpdateMultiDbTask(IDbAccessOptions options, MultiDbTask model, List<BackupTasks> backupTasksToAdd)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.BackupTask));

            var dbContext = GetContext(options);

            foreach (var backup in backupTasksToAdd)
            {
                backup.MultiDbTask = model;
                model.BackupTasks.Add(backup);
                dbContext.Entry(backup).State = EntityState.Added;
            }

            await dbContext.SaveChangesAsync();

            dbContext.Entry(model).State = EntityState.Detached;

            return model;
        }

        public async Task<MultiDbTask> UpdateMultiDbTask(IDbAccessOptions dbOptions, MultiDbTaskUpdateModel model)
        {

            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.BackupTask, TableType.PostgresConfig));

            var dbContext = GetContext(dbOptions);

            // Include loads the current child list, so replacing it on the next line lets EF drop
            // the relationship for rows missing from DatabasebackupIds. Single throws when LocalId
            // is unknown.
            var task = dbContext.MultiDbTasks.Include(x => x.BackupTasks).Single(x => x.Id == model.LocalId);

            task.BackupTasks = dbContext.BackupTasks.Where(x => model.DatabasebackupIds.Contains(x.Id)).ToList();
            task.ExcludedFromBackupDatabases = dbContext.ExcludedFromBackupDatabases.Where(x => model.ExcludedDatabaseIds.Contains(x.Id)).ToList();

            // This must run before LocalBackupPath is overwritten below. Only a change from empty
            // to non-empty forces a full backup on every selected child: "" → "D:\b" triggers it,
            // while "A" → "B" and "A" → "" do not.
            if (string.IsNullOrEmpty(task.LocalBackupPath) && !string.IsNullOrEmpty(model.LocalBackupPath))
            {
                task.BackupTasks.ForEach(x => x.ForceFullBackup = true);
            }
                

            task.LocalBackupPath = model.LocalBackupPath;
            task.Authentication = model.Authentication;
            task.Encryption = model.Encryption;
            task.Name = model.Name;
            task.Retention = new DbRetention
            {
                Type = model.Retention.Type,
                NumberOfBackups = model.Retention.NumberOfBackups,
                NumberOfDifferentialBackups = model.Retention.NumberOfDifferentialBackups,
                NumberOfFullBackups = model.Retention.NumberOfFullBackups,
                NumberOfBackupsWithTransactionLogBackups = model.Retention.NumberOfBackupsWithTransactionLogBackups
            };
            // Single throws when ScheduleId is unknown; a null ScheduleId leaves the task without
            // a schedule, as on insert where the schedule is optional.
            task.Schedules = model.ScheduleId == null ? null : dbContext.NewSchedules.Single(x => x.NewScheduleId == model.ScheduleId);
            task.Scope = model.Scope;
            task.Description = model.Description;
            task.BackupsNb = model.BackupsNb;
            task.DeleteMissingDatabasesFromTask = model.DeleteMissingDatabasesFromTask;
            task.DbIntegrityCheck = model.DbIntegrityCheck;
            task.DbIsZeroCheck = model.DbIsZeroCheck;
            task.CredentialsId = model.CredentialId;

            // Both helpers read the task's stored FilterId and PostgresConfigId, which still hold
            // the old values at this point. Their removals and edits are saved with everything
            // else at the single SaveChangesAsync below.
            task.Filter = UpdateFilter(model.Filter, task, dbContext);
            task.PostgresConfig = await UpdatePostgresConfig(task, model.PostgresConfig, dbContext);

            await dbContext.SaveChangesAsync();

            dbContext.Entry(task).State = EntityState.Detached;

            return task;
        }

        private async Task<PostgresConfig> UpdatePostgresConfig(MultiDbTask task, PostgresConfig newPostgresConfig, SynchEntitiesDbContext dbContext)
        {
            PostgresConfig configToUpdate = null;

            // The current config is found through the scalar key, because the PostgresConfig
            // navigation is not loaded by the caller.
            if (task.PostgresConfigId.HasValue)
            {
                configToUpdate = await dbContext.PostgresConfigs.FirstOrDefaultAsync(x => x.Id == task.PostgresConfigId);
            }

            // Example: the task has config 5 and the update sends none, so row 5 is deleted and
            // the task's reference becomes null. There is no count of other users here, unlike
            // UpdateFilter.
            if (newPostgresConfig == null && configToUpdate != null)
            {
                dbContext.PostgresConfigs.Remove(configToUpdate);
                return null;
            }

            // Both present: Encoding, Format and PostgresBackupScope are copied onto the stored
            // row, which keeps its Id.
            if (newPostgresConfig != null && configToUpdate != null)
            {
                configToUpdate.Encoding = newPostgresConfig.Encoding;
                configToUpdate.Format = newPostgresConfig.Format;
                configToUpdate.PostgresBackupScope = newPostgresConfig.PostgresBackupScope;

                return configToUpdate;
            }

            if (newPostgresConfig == null && configToUpdate == null)
            {
                return null;
            }

            // Only reached when no config exists yet. The given object becomes the navigation and
            // is inserted on save.
            return newPostgresConfig;
        }

        public async Task NormalizePostgresServerInfos(IDbAccessOptions dbOptions)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.BackupTask, TableType.MultiDbTask, TableType.ServerInfoPostgres));

            var dbContext = GetContext(dbOptions);

            // The null check runs in SQL, so tasks without Postgres server info are neither loaded
            // nor touched.
            var postgresTasks = await dbContext.MultiDbTasks.Include(x => x.ServerInfoPostgres).Include(x => x.BackupTasks).Where(x => x.ServerInfoPostgres != null).ToListAsync();

            postgresTasks.ForEach(task => task.BackupTasks.ForEach(db =>
            {
                // Child tasks for which IsServerIpWithPort returns false get Server rebuilt from
                // the parent task's Postgres address and port. All rewritten rows are saved
                // together afterwards.
                if (!db.IsServerIpWithPort())
                    db.Server = ServerInfoHelper.GetPostgresServerName(task.ServerInfoPostgres.Address, task.ServerInfoPostgres.Port);
            }));

            await dbContext.SaveChangesAsync();
        }

        public async Task UpdateMultiDbTaskSchedule(IDbAccessOptions dbOptions, Guid taskId, Guid scheduleId)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask));

            var dbContext = GetContext(dbOptions);

            // Unlike the other methods, both the task and the schedule are matched by ApiID (Guid)
            // here, not by local id. Single throws if either is missing.
            var task = dbContext.MultiDbTasks.Single(x => x.ApiID == taskId);

            task.Schedules = dbContext.NewSchedules.Single(x => x.ApiID == scheduleId);

            await dbContext.SaveChangesAsync();

            dbContext.Entry(task).State = EntityState.Detached;
        }

        public void SetFilter(long multiDbId, long filterId, IDbAccessOptions dbOptions = null)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask));

            var dbContext = GetContext(dbOptions);

            // A missing task is ignored silently. SaveChanges then has nothing to write.
            var task = dbContext.MultiDbTasks.FirstOrDefault(x => x.Id == multiDbId);

            if (task != null)
            {
                // Only the foreign key is set. The filter row itself is not loaded or checked
                // here.
                task.FilterId = filterId;
            }

            dbContext.SaveChanges();
        }

        public void SetForceFullBackup(Guid taskApiId, string dbName, string selectedServer, bool forceFullBackup, decimal? lastLsnTransactionLogBackup, IDbAccessOptions dbOptions = null)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.BackupTask));

            try
            {
                var dbContext = GetContext(dbOptions);
                // Single throws if the task is missing, or if zero or several child tasks share
                // dbName. The catch below logs the error and rethrows it.
                var backupTask = dbContext.MultiDbTasks.Include(x => x.BackupTasks).Single(x => x.ApiID == taskApiId);
                var dbBackupTask = backupTask.BackupTasks.Single(x => x.DatabaseName == dbName);

                // If the stored value is null, Convert.ToDecimal yields 0, so any caller LSN other
                // than 0 counts as different.
                var lastLsnForTransactionLogBackupFromDb = Convert.ToDecimal(dbBackupTask.LastLsnForTransactionLogBackup); // we take this from backup task to not force this setting on child multientity backup tasks

                _logger.Info("{message}{taskApiId}{dbName}{selectedServer}{lastLsnTransactionLogBackup}{lastLsnForTransactionLogBackupFromDb}",
                    "Setting force full backup", taskApiId, dbName, selectedServer, lastLsnTransactionLogBackup, lastLsnForTransactionLogBackupFromDb);

                // When the target server differs from the child task's server, the flag is left
                // unchanged and only a log entry is written.
                if (selectedServer != dbBackupTask.Server)
                {
                    _logger.Info("{message}{server}", "Restoring to another server", dbBackupTask.Server);
                }

                else
                {
                    // Example: stored 1200 and caller 1500 sets ForceFullBackup to forceFullBackup
                    // (which may be false) and saves. A caller value of 1200 or null writes
                    // nothing.
                    if (lastLsnTransactionLogBackup.HasValue && lastLsnTransactionLogBackup.Value != lastLsnForTransactionLogBackupFromDb)
                    {
                        dbBackupTask.ForceFullBackup = forceFullBackup;
                        dbContext.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}{taskApiId}{dbName}{lastLsnTransactionLogBackup}", "Error while setting force full backup option", taskApiId, dbName, lastLsnTransactionLogBackup);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        public async Task MigrateMultiDbTaskSqlServerServer(IDbAccessOptions dbOptions, long multiDbTaskId, long serverInfoId)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.ServerInfoSqlServer));

            var dbContext = GetContext(dbOptions);

            // FirstOrDefault means an unknown serverInfoId does not throw at this point.
            var serverInfoSqlServer = await dbContext.ServerInfoSqlServers
                           .FirstOrDefaultAsync(x => x.Id == serverInfoId);

            var task = dbContext.MultiDbTasks.Single(x => x.Id == multiDbTaskId);

            // The task's own Server string is cleared, and the server reference is set from
            // ServerInfoSqlServer instead.
            task.Server = null;
            task.ServerInfoSqlServer = serverInfoSqlServer;

            await dbContext.SaveChangesAsync();
        }

        public async Task DeleteMultiDbTask(IDbAccessOptions dbOptions, long multiDbTaskId)
        {
            using var locker = _lockManager.EnterWriteLock(
                new LockOptions(TableType.MultiDbTask, TableType.BackupTask, TableType.MultiDbTaskOccurrecne));

            var dbContext = GetContext(dbOptions);

            // The graph is loaded untracked. The RemoveRange and Remove calls below attach these
            // objects as Deleted, and everything is deleted by one SaveChangesAsync at the end.
            var multiDbTask = dbContext.MultiDbTasks
                .Include(x => x.BackupTasks)
                .Include(x => x.ExcludedFromBackupDatabases)
                .AsNoTracking()
                .Single(x => x.Id == multiDbTaskId);

            // This query is deferred and runs when RemoveRange enumerates it.
            var ocurrences = dbContext.MultiDbTaskOccurrences.Where(x => x.MultiDbTask.Id == multiDbTaskId);

            dbContext.MultiDbTaskOccurrences.RemoveRange(ocurrences);
            var backupTasks = multiDbTask.BackupTasks.ToList();
            dbContext.BackupTasks.RemoveRange(backupTasks);

            var excludedFromBackupDatabases = multiDbTask.ExcludedFromBackupDatabases.ToList();

            dbContext.ExcludedFromBackupDatabases.RemoveRange(excludedFromBackupDatabases);

            if (multiDbTask.FilterId.HasValue)
            {
                var filterToRemove = await dbContext.DatabaseBackupFilters.SingleOrDefaultAsync(x => x.Id == multiDbTask.FilterId);

                if (filterToRemove != null)
                {
                    // The count still includes the task being deleted, because nothing is saved
                    // yet. Example: filter 7 used by tasks 3 and 9, and deleting 3 gives 2, so the
                    // filter stays. Only a count of 1 removes it.
                    var filterCount = dbContext.MultiDbTasks.Count(x => x.FilterId == multiDbTask.FilterId);

                    if (filterCount == 1) // this filter is used only on deleted task
                        dbContext.DatabaseBackupFilters.Remove(filterToRemove);
                }
            }

            dbContext.MultiDbTasks.Remove(multiDbTask);

            await dbContext.SaveChangesAsync();
        }

        public async Task UpdateMultiDbTaskRetention(Guid taskId, ApiControllers.RetentionApiModel retention)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask));

            // No options are passed, so the context comes from GetContext's default. Single throws
            // for an unknown taskId.
            var dbContext = GetContext();

            var task = dbContext.MultiDbTasks.Single(x => x.ApiID == taskId);

            task.Retention = new DbRetention(retention);

            await dbContext.SaveChangesAsync();

            dbContext.Entry(task).State = EntityState.Detached;
        }

        public async Task UpdateMultiDbTaskLocalBackupPath(Guid taskId, string localBackupPath, bool forceFullBackupOnChildTasks, IDbAccessOptions dbOptions = null, CancellationToken cancellationToken = default)
        {
            using var locker = _lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.BackupTask));

            var dbContext = GetContext(dbOptions);

            // The cancellation token reaches the query and the save, but not the lock acquired
            // above.
            var task = await dbContext.MultiDbTasks.Include(multiDbTask => multiDbTask.BackupTasks)
                .SingleOrDefaultAsync(multiDbTask => multiDbTask.ApiID == taskId, cancellationToken);

            // A missing task raises MultiDbTaskNotFoundException here, where Single-based methods
            // throw InvalidOperationException.
            if (task == null)
            {
                throw new MultiDbTaskNotFoundException(taskId);
            }

            // Here forcing a full backup depends only on the caller's flag, not on how the path
            // changes as in the model-based update. This task is not detached after the save.
            if (forceFullBackupOnChildTasks)
            {
                task.BackupTasks.ForEach(backupTask => backupTask.ForceFullBackup = true);
            }
            task.LocalBackupPath = localBackupPath;

            await dbContext.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Same rules as the Postgres config: a null filter deletes the stored one unless other tasks use it, an existing
        /// filter is edited in place, and otherwise the given filter is attached as a new one.
        /// </summary>
        private DatabaseBackupFilter UpdateFilter(DatabaseBackupFilter filter, MultiDbTask task, SynchEntitiesDbContext dbContext)
        {
            DatabaseBackupFilter databaseBackupFilter = null;

            if (task.FilterId.HasValue)
            {
                // The stored FilterId is read before the caller replaces task.Filter, so the count
                // below still sees this task as a user.
                databaseBackupFilter = dbContext.DatabaseBackupFilters.FirstOrDefault(x => x.Id == task.FilterId);
            }

            if (filter == null && databaseBackupFilter != null)
            {
                // Removed only when this task is its last user.
                if (dbContext.MultiDbTasks.Count(x => x.FilterId == databaseBackupFilter.Id) == 1)
                    dbContext.DatabaseBackupFilters.Remove(databaseBackupFilter);

                return null;
            }

            // The row is edited in place. Every other task that points to the same filter sees the
            // new Mask and FilterType.
            if (filter != null && databaseBackupFilter != null)
            {
                databaseBackupFilter.Mask = filter.Mask;
                databaseBackupFilter.FilterType = filter.FilterType;

                return databaseBackupFilter;
            }

            // Either the given filter is attached as the new one and inserted on save, or null is
            // returned when neither a stored nor a new filter exists.
            return filter;
        }
    }
}
