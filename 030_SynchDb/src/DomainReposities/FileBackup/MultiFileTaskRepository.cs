/*
 * Stores and reads multi-file backup tasks through Entity Framework Core, along with their root
 * nodes, schedule, credentials and file filter. Every public method first takes a read or write
 * lock from the shared lock manager for the tables it touches. It then gets a context from the
 * base class's GetContext, using the caller's options or null, and does all of its database work
 * inside that lock. Tasks are found either by their local numeric Id or by the Guid ApiID. Lookups
 * built on Single throw when no row matches, while SingleOrDefault and FirstOrDefault lookups
 * return null.
 */
using CoreStructure;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using NLog;
using System.Collections.Generic;
using System.Linq;
using SynchDb.DomainReposities.Locking;
using Microsoft.EntityFrameworkCore;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using System;
using System.Threading.Tasks;


namespace SynchDb.DomainReposities.FileBackup
{
    /// <summary>
    /// Repository for MultiFileTask rows; locking and context creation come from
    /// DomainRepositoryBase.
    /// </summary>
    public class MultiFileTaskRepository : DomainRepositoryBase, IMultiFileTaskRepository
    {
        private ICredentialsStore _credentialsStore;

        /// <summary>
        /// Lock manager, logger and context retriever go to the base class, which exposes the lock
        /// manager as _lockManager and builds contexts in GetContext.
        /// </summary>
        public MultiFileTaskRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever, ICredentialsStore credentialsStore) : base(lockManager, logger, contextRetriever)
        {
            _credentialsStore = credentialsStore;
        }

        public async Task<MultiFileTask> InsertMultiFileTask(IDbAccessOptions options, MultiFileTaskDataModel model)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes, TableType.Schedules)))
            {
                var dbContext = GetContext(options);

                // A new task always starts active. The model's Id becomes ApiID, and the nested
                // Scope and Retention values are copied into the task's own columns and a fresh
                // Retention object.
                MultiFileTask task = new MultiFileTask()
                {
                    Name = model.Name,
                    Active = true,
                    ApiID = model.Id,
                    SpecificType = model.SpecificType,
                    Encrypt = model.Encrypted,
                    Retention = new Retention()
                    {
                        Type = model.Retention.Type,
                        NumberOfBackups = model.Retention.NumberOfBackups
                    },
                    Description = model.Description,
                    ParentFolderCloudId = model.ParentFolderCloudId,
                    NetworkAddress = model.Scope.NetworkAddress,
                    Protocol = model.Scope.Protocol,
                    ScopeType = model.Scope.ScopeType,
                    Port = model.Port
                };

                // Each optional reference is resolved with Single, so an id with no matching row
                // throws before the task is added and nothing is saved. Setting both the
                // navigation and the key keeps them consistent in the tracked entity.
                if (model.ScheduleId != null)
                {
                    task.Schedules = dbContext.NewSchedules.Single(x => x.NewScheduleId == model.ScheduleId);
                    task.SchedulesId = model.ScheduleId;
                }

                if (model.FilterId != null)
                {
                    task.Filter = dbContext.FileBackupFilters.Single(x => x.Id == model.FilterId);
                    task.FilterId = model.FilterId;
                }

                if (model.CredentialId != null)
                {
                    task.Credentials = dbContext.Credentials.Single(x => x.Id == model.CredentialId);
                    task.CredentialsId = model.CredentialId;
                }


                // Add and save run under the same write lock, so the returned task carries any
                // keys the database generated on save.
                await dbContext.MultiFileTasks.AddAsync(task);
                await dbContext.SaveChangesAsync();
                return task;
            }
        }

        public async Task<MultiFileTask> UpdateMultiFileTask(IDbAccessOptions options, MultiFileTaskDataModel model)
        {
            // The lock includes the filter table because UpdateFileBackupFilter may edit, create
            // or delete a filter row.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes, TableType.FileBackupFilter)))
            {
                var dbContext = GetContext(options);

                // Single throws when no task has this ApiID, which aborts the update before any
                // field changes.
                MultiFileTask task = dbContext.MultiFileTasks.Single(x => x.ApiID == model.Id);
                // The task's root nodes are loaded into it explicitly, so the returned entity
                // carries its current root nodes.
                task.RootNodes =
                    dbContext.RootNodes.Where(x => x.MultiFileTaskId == task.Id).ToList();

                task.Name = model.Name;
                // Retention is replaced with a new object built from the model rather than edited
                // in place.
                task.Retention = new Retention()
                {
                    Type = model.Retention.Type,
                    NumberOfBackups = model.Retention.NumberOfBackups
                };
                task.Description = model.Description;
                task.ParentFolderCloudId = model.ParentFolderCloudId;
                task.NetworkAddress = model.Scope.NetworkAddress;
                task.Port = model.Port;
                task.SpecificType = model.SpecificType;
                task.Encrypt = model.Encrypted;
                task.Protocol = model.Scope.Protocol;
                task.ScopeType = model.Scope.ScopeType;

                var oldCredentialId = task.CredentialsId;
                
                // A null ScheduleId leaves the current schedule unchanged. Credentials below
                // behave differently, because a null CredentialId clears them.
                if (model.ScheduleId != null)
                {
                    task.Schedules = dbContext.NewSchedules.Single(x => x.NewScheduleId == model.ScheduleId);
                    task.SchedulesId = model.ScheduleId;
                }

                if (model.CredentialId != null)
                {
                    task.Credentials = dbContext.Credentials.Single(x => x.Id == model.CredentialId);
                    task.CredentialsId = model.CredentialId;
                }
                else
                {
                    task.Credentials = null;
                    task.CredentialsId = null;
                }

                // Filter changes are made on the same tracked context before the single save, so
                // task fields and filter edits commit together.
                await UpdateFileBackupFilter(model, task, dbContext);

                await dbContext.SaveChangesAsync();

                // After detaching, the returned task is no longer tracked, so later edits to it
                // are not written by another SaveChanges on this context.
                dbContext.Entry(task).State = EntityState.Detached;

                return task;
            }
        }

        /// <summary>
        /// Returns the Ids of stored root nodes whose LocalPath is not in model.Scope.Paths. For
        /// example, stored paths a and b with model paths b and c return only a's Id; the new path
        /// c is not handled here.
        /// </summary>
        public async Task<List<long>> GetRootNodeIdsToRemove(IDbAccessOptions options, MultiFileTaskDataModel model)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes)))
            {
                var dbContext = GetContext(options);

                // Root nodes are eager-loaded so the filter below runs in memory. Single throws if
                // the task is missing.
                MultiFileTask multiFileTask = await dbContext.MultiFileTasks.Include(x => x.RootNodes)
                    .SingleAsync(x => x.ApiID == model.Id);

                return multiFileTask.RootNodes.Where(x => !model.Scope.Paths.Contains(x.LocalPath)).Select(x => x.Id)
                    .ToList();
            }
        }

        public async Task<List<RootNode>> GetRootNodesForMultiFileTaskByRemoteId(IDbAccessOptions options, Guid apiId)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes)))
            {
                var dbContext = GetContext(options);

                MultiFileTask multiFileTask = await dbContext.MultiFileTasks.Include(x => x.RootNodes)
                    .SingleOrDefaultAsync(x => x.ApiID == apiId);

                return multiFileTask.RootNodes;
            }
        }

        /// <summary>
        /// Same as the lookup above but keyed by the local Id; ToList hands the caller a new list
        /// instead of the entity's collection.
        /// </summary>
        public async Task<List<RootNode>> GetRootNodesForMultiFileTaskByLocalId(IDbAccessOptions options, long localId)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes)))
            {
                var dbContext = GetContext(options);

                MultiFileTask multiFileTask = await dbContext.MultiFileTasks.Include(x => x.RootNodes)
                    .SingleOrDefaultAsync(x => x.Id == localId);

                return multiFileTask.RootNodes.ToList();
            }
        }

        /// <summary>
        /// Returns the bare task without related data, or null when no task has this ApiID.
        /// </summary>
        public async Task<MultiFileTask> GetFileTaskByRemoteId(Guid apiId, IDbAccessOptions options = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(options);
                return await dbContext.MultiFileTasks.SingleOrDefaultAsync(x => x.ApiID == apiId);
            }
        }

        /// <summary>
        /// A null or empty id list means no filter and returns every task. For ids [3, 5], only
        /// tasks 3 and 5 come back, and ids with no row are simply absent from the result.
        /// </summary>
        public async Task<List<MultiFileTask>> GetFileTasks(List<long> multiFileTaskLocalIds = null, IDbAccessOptions options = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(options);

                IQueryable<MultiFileTask> multiFileTasks = dbContext.MultiFileTasks;
                if (multiFileTaskLocalIds != null && multiFileTaskLocalIds.Count > 0)
                    multiFileTasks = multiFileTasks.Where(m => multiFileTaskLocalIds.Contains(m.Id));

                return await multiFileTasks.ToListAsync();
            }
        }

        /// <summary>
        /// Maps a Guid ApiID to the local Id; Single throws when the task does not exist.
        /// </summary>
        public long GetFileBackupLocalIdByRemoteId(Guid remoteId, IDbAccessOptions options)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(options);
                return dbContext.MultiFileTasks.Single(x => x.ApiID == remoteId).Id;
            }
        }

        /// <summary>
        /// True when at least one task carries this ApiID, found with an Any query instead of
        /// loading the row.
        /// </summary>
        public bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.MultiFileTask)))
            {
                var dbContext = GetContext(dbOptions);
                return dbContext.MultiFileTasks.Any(m => m.ApiID == backupId);
            }
        }
        
        /// <summary>
        /// Eager-loads root nodes, credentials, filter and schedule, and applies the same
        /// null-or-empty id rule as GetFileTasks.
        /// </summary>
        public async Task<List<MultiFileTask>> GetFileTasksWithRelatedData(List<long> multiFileTaskLocalIds = null, IDbAccessOptions options = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes, TableType.Credentials, TableType.FileBackupFilter, TableType.Schedules)))
            {
                var dbContext = GetContext(options);

                IQueryable<MultiFileTask> multiFileTasks = dbContext.MultiFileTasks.Include(x => x.RootNodes).Include(x => x.Credentials).Include(x => x.Filter).Include(x => x.Schedules);
                if (multiFileTaskLocalIds != null && multiFileTaskLocalIds.Count > 0)
                    multiFileTasks = multiFileTasks.Where(m => multiFileTaskLocalIds.Contains(m.Id));

                return await multiFileTasks.ToListAsync();
            }
        }

        /// <summary>
        /// Same related data as above for one task found by ApiID, or null when none matches.
        /// </summary>
        public async Task<MultiFileTask> GetFileTaskWithRelatedDataByRemoteId(Guid apiId, IDbAccessOptions options = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes, TableType.Credentials, TableType.FileBackupFilter, TableType.Schedules)))
            {
                var dbContext = GetContext(options);
                MultiFileTask multiFileTask = await dbContext.MultiFileTasks.Include(x => x.RootNodes).Include(x => x.Credentials).Include(x => x.Filter).Include(x => x.Schedules)
                    .SingleOrDefaultAsync(x => x.ApiID == apiId);

                return multiFileTask;
            }

        }
        /// <summary>
        /// The null-conditional returns null both when no task has this Id and when the task has no
        /// filter.
        /// </summary>
        public async Task<FileBackupFilter> GetFilterForMultiFileTask(IDbAccessOptions options, long multiFileTaskId)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask, TableType.FileBackupFilter)))
            {
                var dbContext = GetContext(options);
                MultiFileTask task = await dbContext.MultiFileTasks.Include(x => x.Filter).SingleOrDefaultAsync(m => m.Id == multiFileTaskId);
                return task?.Filter;
            }
        }

        /// <summary>
        /// Local Ids of every task whose SchedulesId equals scheduleId; an empty list when none do.
        /// </summary>
        public List<long> GetMultiFileTaskIdsByScheduleId(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(dbOptions);
                List<long> ids = dbContext.MultiFileTasks.Where(x => x.SchedulesId == scheduleId).Select(x => x.Id).ToList();
                return ids;
            }
        }

        /// <summary>
        /// Deletes a task, its root nodes and, if no other task uses it, its filter. All removals
        /// are committed by one save.
        /// </summary>
        public async Task DeleteMultiFileTask(IDbAccessOptions options, long multiFileTaskId)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTask, TableType.RootNodes, TableType.FileBackupFilter)))
            {
                var dbContext = GetContext(options);
                // The task is read AsNoTracking, so the Remove and RemoveRange calls below attach
                // these instances in the Deleted state.
                MultiFileTask multiFileTask = dbContext.MultiFileTasks.AsNoTracking().Include(x => x.RootNodes).Single(x => x.Id == multiFileTaskId);

                var rootNodes = multiFileTask.RootNodes.ToList();
                dbContext.RootNodes.RemoveRange(rootNodes);

                if (multiFileTask.FilterId != null)
                {
                    FileBackupFilter filterToRemove = await dbContext.FileBackupFilters.SingleOrDefaultAsync(x => x.Id == multiFileTask.FilterId);
                    // The count runs against the database before the save, so it still includes
                    // this task. A filter shared by two tasks gives a count of 2 and is kept; only
                    // a count of 1 removes it.
                    if (filterToRemove is not null && dbContext.MultiFileTasks.Count(x => x.FilterId == multiFileTask.FilterId) == 1)
                        dbContext.FileBackupFilters.Remove(filterToRemove);
                }

                dbContext.MultiFileTasks.Remove(multiFileTask);
                await dbContext.SaveChangesAsync();
            }
        }

        public async Task UpdateMultiFileTaskSchedule(IDbAccessOptions dbOptions, Guid taskId, Guid scheduleId)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(dbOptions);

                // Both lookups use Guid ApiIDs and throw when either row is missing.
                NewSchedule schedule = dbContext.NewSchedules.Single(x => x.ApiID == scheduleId);
                MultiFileTask task = dbContext.MultiFileTasks.Include(x => x.RootNodes).Single(x => x.ApiID == taskId);
                // Every root node of the task gets the schedule's local NewScheduleId, so its
                // nodes follow the task's new schedule.
                task.RootNodes.ForEach(x => x.IdSchedule = schedule.NewScheduleId);
                task.Schedules = schedule;
                await dbContext.SaveChangesAsync();

                dbContext.Entry(task).State = EntityState.Detached;
            }
        }

        /// <summary>
        /// Replaces only the retention settings of the task with this ApiID. GetContext is called
        /// with null options, so the caller cannot choose the context.
        /// </summary>
        public async Task UpdateMultiFileTaskRetention(Guid taskId, ApiControllers.RetentionApiModel backupTaskRetention)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(null);
                MultiFileTask task = dbContext.MultiFileTasks.Single(x => x.ApiID == taskId);
                task.Retention = new Retention()
                {
                    Type = backupTaskRetention.Type,
                    NumberOfBackups = backupTaskRetention.NumberOfBackups
                };

                await dbContext.SaveChangesAsync();

                dbContext.Entry(task).State = EntityState.Detached;
            }
        }

        /// <summary>
        /// Case-insensitive match made by lowering both names. If several tasks match, the first
        /// one is returned untracked; null when none match.
        /// </summary>
        public async Task<MultiFileTask> GetTaskByNameAsync(string taskName, IDbAccessOptions createOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var dbContext = GetContext(createOptions);
                return await dbContext.MultiFileTasks.AsNoTracking().FirstOrDefaultAsync(t => t.Name.ToLower() == taskName.ToLower());
            }
        }

        /// <summary>
        /// Brings the task's filter in line with model.Filter. If both exist, the stored filter is
        /// edited in place. If only the task has one, it is unlinked and deleted. If only the model
        /// has one, a new filter is created. If neither has one, or FilterId points to no row,
        /// nothing changes.
        /// </summary>
        private static async Task UpdateFileBackupFilter(MultiFileTaskDataModel model, MultiFileTask task, SynchEntitiesDbContext dbContext)
        {
            if (task.FilterId is not null)
            {
                FileBackupFilter filter = await dbContext.FileBackupFilters.FirstOrDefaultAsync(x => x.Id == task.FilterId);

                if (filter is not null && model.Filter is not null)
                {
                    filter.Mask = model.Filter.Mask;
                    filter.FilterType = model.Filter.Type;
                    filter.SkipHiddenFiles = model.Filter.SkipHiddenFiles;
                    filter.SkipSystemFiles = model.Filter.SkipSystemFiles;
                    filter.SkipTempFiles = model.Filter.SkipTempFiles;

                    task.Filter = filter;
                }
                else if (model.Filter is null && filter is not null)
                {
                    // Key and navigation are cleared before Remove so the saved task no longer
                    // references the deleted filter row.
                    task.FilterId = null;
                    task.Filter = null;
                    dbContext.FileBackupFilters.Remove(filter);
                }
            }
            else
            {
                if (model.Filter is not null)
                {
                    // The new filter has no Id yet; Entity Framework inserts it on the caller's
                    // save and fills the task's FilterId from it.
                    task.Filter = new FileBackupFilter()
                    {
                        FilterType = model.Filter.Type,
                        Mask = model.Filter.Mask,
                        SkipHiddenFiles = model.Filter.SkipHiddenFiles,
                        SkipSystemFiles = model.Filter.SkipSystemFiles,
                        SkipTempFiles = model.Filter.SkipTempFiles
                    };
                }
            }
        }

        /// <summary>
        /// Nullable comparison, so null against 5 gives true and null against null gives false.
        /// </summary>
        private bool ShouldSaveCredentials(int? newCredentialId, int? oldCredentialId)
        {
            return newCredentialId != oldCredentialId;
        }
    }
}
