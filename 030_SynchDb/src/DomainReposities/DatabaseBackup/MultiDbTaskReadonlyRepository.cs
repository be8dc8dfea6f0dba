/*
 * Reads multi-database backup tasks through the Entity Framework context. Every method holds a
 * lock from the lock manager over the tables it touches while its query runs, including the
 * awaited part. GetQueryFromOptions builds the shared untracked base query with authentication and
 * server info. IncludeRelatedData adds backup tasks, excluded databases and Postgres config.
 * PopulateTasksWithRelatedData then loads occurrences, schedules and filters in separate batch
 * queries and attaches them to the already loaded tasks in memory.
 */
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    public class MultiDbTaskReadonlyRepository : DomainRepositoryBase, IMultiDbTaskReadonlyRepository
    {
        public MultiDbTaskReadonlyRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        { }

        /// <summary>
        /// Both builders create fresh options on each call. The related-data lock also covers the
        /// occurrence, schedule and backup tables that the related-data methods read.
        /// </summary>
        private ILockOptions SIMPLE_DATA_LOCK() => new LockOptions(TableType.MultiDbTask);
        private ILockOptions RELATED_DATA_LOCK() => new LockOptions(TableType.MultiDbTask, TableType.MultiDbTaskOccurrecne, TableType.Schedules, TableType.BackupTask, TableType.BackupTaskOccurrence);

        /// <summary>
        /// A null or empty taskIds list returns every task, with only the base includes.
        /// </summary>
        public async Task<List<MultiDbTask>> GetTasks(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(SIMPLE_DATA_LOCK()))
            {
                var query = GetQueryFromOptions(GetContext(options), taskIds);
                return await query.ToListAsync(cancellationToken);
            }
        }

        public async Task<List<MultiDbTask>> GetTasksWithAllRelatedData(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(RELATED_DATA_LOCK()))
            {
                var context = GetContext(options);
                var query = GetQueryFromOptions(context, taskIds);
                query = IncludeRelatedData(query);
                var tasks = await query.ToListAsync(cancellationToken);
                // Population uses the same context and runs before the lock is released, so
                // occurrences and schedules are read under the same lock as the tasks.
                await PopulateTasksWithRelatedData(tasks, context);
                return tasks;
            }
        }
        public async Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(RELATED_DATA_LOCK()))
            {
                var context = GetContext(options);
                var query = GetQueryFromOptions(context, null);
                query = IncludeRelatedData(query);
                // When no task has this ApiID, null is returned before population, which would
                // otherwise fail on the null element.
                var task = await query.FirstOrDefaultAsync(multiDbTask => multiDbTask.ApiID == apiId, cancellationToken);
                if(task == null)
                {
                    return null;
                }
                await PopulateTasksWithRelatedData(new List<MultiDbTask> { task }, context);
                return task;
            }
        }

        /// <summary>
        /// Finds the backup task by its server-side id and returns its parent task. The result is
        /// null when no backup task matches, and SingleOrDefault throws if several match.
        /// </summary>
        public MultiDbTask GetMultiDbTaskByBackupTaskRemoteId(long backupTaskRemoteId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(
                TableType.BackupTask,
                TableType.MultiDbTask)))
            {
                SynchEntitiesDbContext context = GetContext(dbOptions);
                return context.BackupTasks
                    .Include(x => x.MultiDbTask)
                    .SingleOrDefault(x => x.BackupInfoIdOnServer == backupTaskRemoteId)?.MultiDbTask;
            }
        }

        public async Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, long localId, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(RELATED_DATA_LOCK()))
            {
                var context = GetContext(options);
                var singleTaskQuery = GetQueryFromOptions(context, new List<long> { localId });
                singleTaskQuery = IncludeRelatedData(singleTaskQuery);
                // SingleAsync throws when no task has localId, unlike the Guid overload, which
                // returns null.
                var data = await singleTaskQuery.SingleAsync(cancellationToken);
                await PopulateTasksWithRelatedData(new List<MultiDbTask> { data }, context);
                return data;
            }
        }

        public List<MultiDbTask> GetMultiDbTasksByServerName(string serverName, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiDbTask)))
            {
                SynchEntitiesDbContext context = GetContext(dbOptions);
                // Matches only on the SQL Server server name and returns tasks without the
                // related-data population, loaded through a query that has no AsNoTracking.
                return context.MultiDbTasks
                    .Where(x => x.ServerInfoSqlServer.Name == serverName)
                    .ToList();
            }
        }

        public async Task<MultiDbTask> GetTask(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(SIMPLE_DATA_LOCK()))
            {
                var query = GetQueryFromOptions(GetContext(options), null);
                return await query.FirstOrDefaultAsync(multiDbTask => multiDbTask.ApiID == apiId, cancellationToken);
            }
        }

        public bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null)
        {
            // Unlike the other reads, this takes a write lock, over the MultiDbTask and
            // MultiFileTask tables.
            using (_lockManager.EnterWriteLock(new LockOptions(
                TableType.MultiDbTask,
                TableType.MultiFileTask)))
            {
                SynchEntitiesDbContext context = GetContext(dbOptions);
                return context.MultiDbTasks.Any(m => m.ApiID == backupId);
            }
        }

        public async Task<MultiDbTask> GetTaskByNameAsync(string taskName, IDbAccessOptions createOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiDbTask)))
            {
                SynchEntitiesDbContext dbContext = GetContext(createOptions);
                // Both sides are lowered so the name match ignores case. The first match is
                // returned untracked, and null is returned when none matches.
                return await dbContext.MultiDbTasks.AsNoTracking().FirstOrDefaultAsync(t => t.Name.ToLower() == taskName.ToLower());
            }
        }

        /// <summary>
        /// Collects the database names already covered by tasks on the given server, optionally
        /// leaving out the task whose ApiID is excludeTaskId.
        /// </summary>
        public async Task<HashSet<string>> GetDatabasesBackedUpForServer(IDbAccessOptions options, ServerInfo server, Guid? excludeTaskId = default, CancellationToken cancellationToken = default)
        {
            using (_lockManager.EnterReadLock(RELATED_DATA_LOCK()))
            {
                SynchEntitiesDbContext context = GetContext(options);
                var query = IncludeRelatedData(GetQueryFromOptions(context, null));
                if (excludeTaskId.HasValue)
                    query = query.Where(multiDbTask => multiDbTask.ApiID != excludeTaskId);
                // SQL Server servers are matched by name, and Postgres servers by address and port
                // together. Any other DbmsType throws.
                switch (server.DbmsType)
                {
                    case DbmsType.SqlServer:
                        query = query.Where(multiDbTask => multiDbTask.ServerInfoSqlServer.Name == server.Name);
                        break;
                    case DbmsType.Postgres:
                        query = query.Where(multiDbTask => multiDbTask.ServerInfoPostgres.Address == server.Address && multiDbTask.ServerInfoPostgres.Port == server.Port);
                        break;
                    default: throw new Exception();
                }

                var tasks = await query.ToListAsync(cancellationToken);
                // This relies on BackupTasks having been included by IncludeRelatedData. The
                // HashSet drops duplicates: two tasks both backing up the same database name yield
                // one entry.
                var dbNames = tasks.SelectMany(x => x.BackupTasks).Select(x => x.DatabaseName);
                return new HashSet<string>(dbNames);
            }
        }

        #region utils
        private IQueryable<MultiDbTask> IncludeRelatedData(IQueryable<MultiDbTask> query)
        {
            return query
               .Include(m => m.BackupTasks)
               .Include(m => m.ExcludedFromBackupDatabases)
               .Include(m => m.PostgresConfig);
        }

        private async Task PopulateTasksWithRelatedData(List<MultiDbTask> tasks, SynchEntitiesDbContext context)
        {
            // Each related type is loaded with one query for the whole batch rather than one per
            // task. The loaded rows are untracked.
            var allTasksIds = new HashSet<long>(tasks.Select(x => x.Id).ToList());
            var occurrences = await context.MultiDbTaskOccurrences
                .Include(o => o.BackupTaskOccurrences)
                .Where(o => allTasksIds.Contains(o.MultiDbTask.Id))
                .AsNoTracking()
                .ToListAsync();

            // Schedules are collected for every task, because each task is later expected to have
            // exactly one.
            var allScheduleIds = tasks.Select(t => t.SchedulesId).ToList();
            var schedules = await context.NewSchedules.Where(s => allScheduleIds.Contains(s.NewScheduleId)).AsNoTracking().ToListAsync();
            var allFiltersIds = tasks.Select(t => t.FilterId).ToList();
            var filters = await context.DatabaseBackupFilters.Where(s => allFiltersIds.Contains(s.Id)).AsNoTracking().ToListAsync();

            foreach (var task in tasks)
            {
                // Occurrences are matched in memory by MultiDbTaskId, while the query above
                // filtered through the MultiDbTask navigation.
                var occurrencesForTask = occurrences.Where(o => o.MultiDbTaskId == task.Id).ToList();
                // A new list replaces whatever Occurrences held, so it contains only the
                // occurrences loaded here.
                task.Occurrences = new List<MultiDbTaskOccurrence>();
                foreach (var occurrence in occurrencesForTask)
                {
                    task.Occurrences.Add(occurrence);
                }

                // Single throws if the task's schedule row is absent or its id appears twice,
                // which would fail the whole call.
                var schedule = schedules.Single(s => s.NewScheduleId == task.SchedulesId);
                task.Schedules = schedule;

                // Tasks without a FilterId keep their existing Filter. If the filter row is
                // missing, FirstOrDefault sets Filter to null.
                if (task.FilterId.HasValue)
                {
                    var filter = filters.FirstOrDefault(x => x.Id == task.FilterId);
                    task.Filter = filter;
                }
            }
        }

        private IQueryable<MultiDbTask> GetQueryFromOptions(SynchEntitiesDbContext context, List<long> taskIds)
        {
            // The query is untracked, so changes made to returned tasks are not saved through this
            // context.
            var query = context.MultiDbTasks
                .Where(x => true)
                .Include(m => m.Authentication)
                .Include(m => m.ServerInfoPostgres)
                .Include(m => m.ServerInfoSqlServer)
                .AsNoTracking();

            // Both null and an empty list mean no id filter. For example, new List<long>() returns
            // all tasks, not none.
            if (taskIds != null
                && taskIds.Count > 0)
            {
                query = query.Where(multiDbTask => taskIds.Contains(multiDbTask.Id));
            }
            return query;
        } 
        #endregion
    }
}
