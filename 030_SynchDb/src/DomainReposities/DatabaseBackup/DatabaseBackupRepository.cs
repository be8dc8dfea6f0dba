/*
 * Reads and changes backup task rows and related server-info and Postgres config rows through
 * Entity Framework contexts obtained from GetContext with the caller's options. Nearly every
 * method first enters a read or write lock from the base class's lock manager for the table types
 * it touches. It then queries or saves inside that using block, so the lock is released only after
 * the query has run or the save has finished. Writes add, update or remove tracked entities and
 * then call SaveChanges or SaveChangesAsync. Several lookups handle a missing row by returning
 * null or returning early, while those using First or Single throw instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb;
using SynchDb.DomainReposities;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    /// <summary>
    /// Database backup repository, use for <see cref="BackupTasks"/>.
    /// </summary>
    public class DatabaseBackupRepository : DomainRepositoryBase, IDatabaseBackupRepository
    {
        /// <summary>
        /// Hands the lock manager, logger and context retriever to the base class, which the
        /// methods here use through _lockManager and GetContext.
        /// </summary>
        public DatabaseBackupRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {
        }
        /// <inheritdoc />
        public BackupTasks GetBackupTask(long localBackupId, IDbAccessOptions? dbOptions = null)
        {
            // The object returned by EnterReadLock is disposed when the using block ends, so the
            // read lock covers the query and is released after the return value is produced.
            using (_ = _lockManager!.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // FirstOrDefault yields null when no task has this local id, and that null is
                // returned as is.
                var task = context.BackupTasks.FirstOrDefault(x => x.Id == localBackupId);
                return task;
            }
        }

        /// <inheritdoc />
        public List<BackupTasks> GetAllLocalTasks(IDbAccessOptions? dbOptions = null)
        {
            using (_ = _lockManager!.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // AsNoTracking returns entities the context does not track, so edits a caller
                // makes to them are not written by a later SaveChanges on this context.
                var localBackups = context.BackupTasks.AsNoTracking().ToList();
                return localBackups;
            }
        }

        /// <inheritdoc />
        public List<long> GetDatabaseBackupIdsByScheduleId(long scheduleId, IDbAccessOptions? dbOptions = null)
        {
            using (_ = _lockManager!.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // Only the Id column is projected, giving an empty list when no task uses the
                // schedule.
                var tasksId = context.BackupTasks
                    .Where(x => x.ScheduleId == scheduleId).Select(x => x.Id).ToList();
                return tasksId;
            }
        }

        /// <summary>
        /// Get old server on which scheduled task were started
        /// </summary>
        /// <param name="dbOptions"></param>
        /// <returns></returns>
        public List<SqlserverBackups> GetUsedServersFromOldStructure(IDbAccessOptions? dbOptions = null)
        {
            var context = GetContext(dbOptions);
            // Loads every row of SqlserverBackups, with no filter applied.
            var tasks = context.SqlserverBackups.ToList();
            return tasks;
        }

        /// <summary>
        /// Get local db backup id by remote id when using old structure
        /// </summary>
        /// <param name="remoteId"></param>
        /// <param name="dbOptions"></param>
        /// <returns></returns>
        public long GetOldDbBackupTaskLocalIdByRemoteId(long remoteId, IDbAccessOptions dbOptions)
        {
            using (_ = _lockManager!.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // First throws InvalidOperationException when no task carries this remote id, so
                // callers must know the task exists; with several matches the first one found is
                // used.
                var localId = context.BackupTasks.First(x => x.BackupInfoIdOnServer == remoteId).Id;
                return localId;
            }
        }

        /// <inheritdoc />
        public IList<BackupTasks> GetBackupTaskForServerWithScheduleIdSetTo0(string foundServerServer,
            IDbAccessOptions? dbOptions)
        {
            using (_ = _lockManager!.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // Matches tasks on the given server whose ScheduleId is 0; the result is a list
                // that is empty when none match.
                var tasks = context.BackupTasks.Where(t => t.Server == foundServerServer && t.ScheduleId == 0).ToList();
                return tasks;
            }
        }

        /// <inheritdoc />
        public async Task<long> AddServerInfo(ServerInfo serverInfo, IDbAccessOptions? dbOptions = null)
        {
            // Each DBMS type writes to its own table under its own write lock: SQL Server rows
            // keep only the name, while Postgres rows keep address, port and the SSL flag.
            if (serverInfo.DbmsType == DbmsType.SqlServer)
            {
                using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.ServerInfoSqlServer)))
                {
                    var newServerInfoSqlServer = new ServerInfoSqlServer()
                        {
                            Name = serverInfo.Name,
                        };

                    var dbContext = GetContext(dbOptions);
                    var addedInfo = await dbContext.ServerInfoSqlServers.AddAsync(newServerInfoSqlServer);
                    await dbContext.SaveChangesAsync();
                    // Reading Id after the save picks up a key that the database set during
                    // SaveChangesAsync.
                    return addedInfo.Entity.Id;
                }
                
            }
            
            if (serverInfo.DbmsType == DbmsType.Postgres)
            {
                using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.ServerInfoPostgres)))
                {
                    var postgresInfo = new ServerInfoPostgres()
                        {
                            Address = serverInfo.Address,
                            Port = serverInfo.Port,
                            ForceSslConnection = serverInfo.ForceSslConnection
                        };

                    var dbContext = GetContext(dbOptions);
                    var addedInfo = await dbContext.ServerInfoPostgres.AddAsync(postgresInfo);
                    await dbContext.SaveChangesAsync();
                    return addedInfo.Entity.Id;
                }
                
            }

            // Any DbmsType other than SqlServer or Postgres ends here with a plain Exception that
            // carries no message.
            throw new Exception();
        }
        
        /// <inheritdoc />
        public async Task<long> AddPostgresConfig(PostgresConfigApiModel postgresConfigApiModel, IDbAccessOptions? dbOptions = null)
        {
            // Only encoding, format and backup scope are copied from the API model, and the new
            // row's id is returned once the save completes.
            using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.PostgresConfig)))
            {
                var dbContext = GetContext(dbOptions);
                var postgresConfig = new PostgresConfig()
                {
                    Encoding = postgresConfigApiModel.Encoding,
                    Format = postgresConfigApiModel.Format,
                    PostgresBackupScope = postgresConfigApiModel.PostgresBackupScope,
                };
                var addedConfig = await dbContext.PostgresConfigs.AddAsync(postgresConfig);
                await dbContext.SaveChangesAsync();
                return addedConfig.Entity.Id;
            }
        }
        
        /// <inheritdoc />
        public async Task TurnOnCompressionForAllOldDbBackupTask(IDbAccessOptions dbOptions)
        {
            using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                var dbContext = GetContext(dbOptions);
                // ForEachAsync loads every BackupTasks row, with no filter, and sets Compression
                // to 1 on each tracked entity; the following save writes all of them.
                await dbContext.BackupTasks.ForEachAsync(x => x.Compression = 1);
                await dbContext.SaveChangesAsync();
            }
        }

        /// <inheritdoc />
        public async Task UpdateForceSsl(bool forceSsl, long? postgresServerConfigId, IDbAccessOptions dbOptions)
        {
            using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.ServerInfoPostgres)))
            {
                var dbContext = GetContext(dbOptions);
                // The lookup and the flag change both happen while the write lock on the Postgres
                // server-info table is held.
                var serverInfo = await dbContext.ServerInfoPostgres.FirstOrDefaultAsync(x => x.Id == postgresServerConfigId);
                serverInfo.ForceSslConnection = forceSsl;
                await dbContext.SaveChangesAsync();
            }
        }

        /// <inheritdoc />
        public void UpdateDatabaseTasksSchedule(IList<long> taskRemoteId, long scheduleId,
            IDbAccessOptions? dbOptions = null)
        {
            // Both the task and schedule tables are locked for writing, because the loop reads
            // schedules and changes the schedule of the tasks.
            using (_ = _lockManager!.EnterWriteLock(new LockOptions(TableType.BackupTask, TableType.Schedules)))
            {
                var context = GetContext(dbOptions);
                // The query is deferred and matches tasks by remote id, not local id; it runs only
                // when the loop below enumerates it.
                var allTasks = context.BackupTasks.Where(t => taskRemoteId.Contains(t.BackupInfoIdOnServer));
                var obsoleteSchedule = context.ScheduleNames.FirstOrDefault(s => s.ScheduleId == scheduleId);
                // With no ScheduleNames row for scheduleId, the method returns before touching any
                // task and nothing is saved.
                if (obsoleteSchedule == null) return;
                // Include loads each task's Schedule; each task is moved to the given ScheduleId,
                // while the schedule rows themselves stay as they are.
                foreach (var obsoleteTask in allTasks.Include( bt=>bt.Schedule))
                {
                    obsoleteTask.ScheduleId = scheduleId;
                }

                // One SaveChanges writes all reassigned tasks; if no task matched, nothing is
                // written.
                context.SaveChanges();
            }
        }
        
        
        /// <inheritdoc />
        public async Task UpdateMultiDbTaskRetention(Guid taskId, RetentionApiModel retention)
        {
            using (var _ = _lockManager!.EnterWriteLock(new LockOptions(TableType.MultiDbTask)))
            {
                // This method takes no options and calls GetContext with its default.
                var dbContext = GetContext();
                // Single throws if no task, or more than one task, has this ApiID.
                var task = dbContext.MultiDbTasks!.Single(x => x.ApiID == taskId);
                // A new retention object built from the API model replaces the whole previous
                // value.
                task.Retention = new(retention);

                await dbContext.SaveChangesAsync();
                // Detaching after the save stops the context from tracking the task, so it takes
                // no part in later saves on this context.
                dbContext.Entry(task).State = EntityState.Detached;
            }
        }        

        /// <inheritdoc />
        public void SetDatabaseTaskSchedule(long backupTaskId, long scheduleId, IDbAccessOptions? dbOptions = null)
        {
            // Schedules is locked together with BackupTask, as in UpdateDatabaseTasksSchedule,
            // though only task rows are changed here.
            using (_ = _lockManager!.EnterWriteLock(new LockOptions(TableType.BackupTask, TableType.Schedules)))
            {
                var context = GetContext(dbOptions);
                var tasksForScheduling = context.BackupTasks.Where(t => t.Id == backupTaskId);
                // Every task with this local id gets the new ScheduleId; if none exists the loop
                // does nothing and the save writes nothing.
                foreach (var taskForScheduling in tasksForScheduling) taskForScheduling.ScheduleId = scheduleId;

                context.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void RemoveDbBackupByRemoteId(long remoteId, IDbAccessOptions? dbOptions = null)
        {
            using (_ = _lockManager!.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // Only the first task with this remote id is removed; when none is found the
                // method returns without saving.
                var taskToDelete = context.BackupTasks.FirstOrDefault(task => task.BackupInfoIdOnServer == remoteId);
                if (taskToDelete == null) return;
                context.BackupTasks.Remove(taskToDelete);
                context.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void RemoveDbBackup(long id, IDbAccessOptions? dbOptions = null)
        {
            using (_ = _lockManager!.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                var context = GetContext(dbOptions);
                // Looks up by local id; a missing id is not an error and leaves the table
                // unchanged.
                var taskToDelete = context.BackupTasks.FirstOrDefault(task => task.Id == id);
                if (taskToDelete == null) return;
                context.BackupTasks.Remove(taskToDelete);
                context.SaveChanges();
            }
        }
    }
}
