/*
 * Gives one entry point for schedule storage by dispatching calls to three repositories: a file
 * schedule repository and a database schedule repository that it builds itself, and an injected
 * general schedule repository. Most file or database calls resolve a context from the optional
 * options through GetContext and pass it to the matching typed repository, some of them inside a
 * read or write lock. Calls to the general repository pass the options straight through without
 * taking a lock. A few methods query the context directly to list or count the tasks bound to a
 * schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrandingValues;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using Schedules.Schedules;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;
using NewScheduleType = CoreStructure.TaskScheduler.Enums.NewScheduleType;

namespace SynchDb.DomainReposities.Schedules
{
    public class SchedulesRepositoryFacade : DomainRepositoryBase, ISchedulesRepositoryFacade
    {
        /// <summary>
        /// Created in the constructor rather than injected, as is the database schedule repository
        /// below. Both take the context as a parameter on each call.
        /// </summary>
        private readonly ISchedulesRepository<FileSchedule> _fileScheduleRepository;
        private readonly ISchedulesRepository<DatabaseSchedule> _dbScheduleRepository;
        /// <summary>
        /// The injected repository receives the options object itself rather than a resolved
        /// context, for trigger lookups, names, default schedule ids and deletion.
        /// </summary>
        private readonly IScheduleRepository _schedulesRepository;

        public SchedulesRepositoryFacade(
            IDbAccessLockManager lockManager,
            ILogger logger,
            IScheduleRepository scheduleRepository,
            IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {
            _fileScheduleRepository = new FileScheduleRepository();
            _dbScheduleRepository = new DbScheduleRepository();
            _schedulesRepository = scheduleRepository;
        }

        /// <summary>
        /// Holds write locks on both Schedules and Triggers for the insert and returns the long
        /// that the file schedule repository returns.
        /// </summary>
        public long AddFileSchedule(FileSchedule schedule, Guid id, ScheduleType scheduleType, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules, TableType.Triggers)))
            {
                // File schedules are always stored with NewScheduleType.FileSchedule; only database
                // schedules carry a caller-supplied new schedule type.
                return _fileScheduleRepository.AddSchedule(schedule, id, scheduleType, NewScheduleType.FileSchedule, GetContext(dbOptions));
            }
        }

        /// <summary>
        /// Unlike the file variant, this locks only the Schedules table and passes the caller's
        /// newScheduleType through.
        /// </summary>
        public long AddDbSchedule(DatabaseSchedule schedule, Guid id, ScheduleType scheduleType, NewScheduleType newScheduleType, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules)))
            {
                return _dbScheduleRepository.AddSchedule(schedule, id, scheduleType, newScheduleType, GetContext(dbOptions));
            }
        }

        /// <summary>
        /// Reads without taking a lock, as do the other lookups here that only forward to a typed
        /// repository.
        /// </summary>
        public DatabaseSchedule GetDbScheduleByGuid(Guid scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _dbScheduleRepository.GetScheduleByGuid(scheduleId, GetContext(dbOptions));
        }

        public FileSchedule GetFileScheduleByGuid(Guid scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _fileScheduleRepository.GetScheduleByGuid(scheduleId, GetContext(dbOptions));
        }

        /// <summary>
        /// Reads the schedule and its Guid on one context under one read lock, then pairs them in
        /// the API model.
        /// </summary>
        public DbScheduleServiceGetModel GetDbScheduleApiModel(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules)))
            {
                var context = GetContext(dbOptions);
                var schedule = _dbScheduleRepository.GetSchedule(scheduleId, context);
                var apiId = _dbScheduleRepository.GetScheduleGuid(scheduleId, context);

                return new DbScheduleServiceGetModel(schedule, apiId);
            }
        }

        /// <summary>
        /// Pairs the schedule with its Guid like the database variant, but takes no lock.
        /// </summary>
        public FileScheduleServiceGetModel GetFileScheduleApiModel(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            var context = GetContext(dbOptions);
            var fileSchedule = _fileScheduleRepository.GetSchedule(scheduleId, context);
            var apiId = _fileScheduleRepository.GetScheduleGuid(scheduleId, context);

            return new FileScheduleServiceGetModel(fileSchedule, apiId);
        }

        /// <summary>
        /// Each schedule's Guid is fetched by a separate call keyed on its Id, so N schedules make
        /// N + 1 repository calls.
        /// </summary>
        public List<FileScheduleServiceGetModel> GetFileSchedules(IDbAccessOptions dbOptions = null)
        {
            var context = GetContext(dbOptions);
            var fileSchedules = _fileScheduleRepository.GetSchedules(GetContext(dbOptions));
            return fileSchedules.Select(schedule =>
            {
                var apiId = _fileScheduleRepository.GetScheduleGuid(schedule.Id.Value, context);
                return new FileScheduleServiceGetModel(schedule, apiId);
            }).ToList();
        }

        /// <summary>
        /// Uses the same per-schedule Guid lookup as GetFileSchedules. An empty schedule list gives
        /// an empty result.
        /// </summary>
        public List<DbScheduleServiceGetModel> GetDbSchedules(IDbAccessOptions dbOptions = null)
        {
            var context = GetContext(dbOptions);
            var dbSchedules = _dbScheduleRepository.GetSchedules(context);
            return dbSchedules.Select(schedule =>
            {
                var apiId = _dbScheduleRepository.GetScheduleGuid(schedule.Id.Value, context);
                return new DbScheduleServiceGetModel(schedule, apiId);
            }).ToList();
        }

        /// <summary>
        /// The parameter named context is the options object, passed unchanged to the general
        /// repository.
        /// </summary>
        public List<CoreStructure.TaskScheduler.Schedule> GetSchedules(bool onlyPreDefinedSchedules, IDbAccessOptions context)
        {
            return _schedulesRepository.GetSchedules(onlyPreDefinedSchedules, context);
        }

        /// <summary>
        /// Builds a summary for each multi-database task whose SchedulesId matches. ToList runs the
        /// query while the read lock on MultiDbTask is still held.
        /// </summary>
        public List<DbTaskForSchedule> GetDbTasksForSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiDbTask)))
            {
                var context = GetContext(dbOptions);
                // A task with PostgreSQL server information is a PostgreSQL backup; any other is a
                // SQL Server backup.
                var dbTasks = context.MultiDbTasks.Where(x => x.SchedulesId == scheduleId).Select(y => new DbTaskForSchedule
                {
                    Name = y.Name,
                    Id = y.ApiID,
                    Type = TaskTypeEnum.Database,
                    SpecificType = y.ServerInfoPostgresId != null ? BackupSubtypeEnum.Postgres : BackupSubtypeEnum.SqlServer
                }).ToList();

                return dbTasks;
            }
        }

        /// <summary>
        /// Lists the root nodes scheduled with scheduleId as file tasks. Each task is named by its
        /// local path and identified as "files-" followed by the node's DatabaseID, so DatabaseID 7
        /// gives "files-7".
        /// </summary>
        public List<FileTaskForSchedule> GetFileTasksForSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var context = GetContext(dbOptions);
                // The subtype comes from wrapping the local path: an SMB or FTP path counts as a
                // network location, and any other path counts as a local file. ToList runs inside
                // the read lock on RootNodes.
                var fileTasks = context.RootNodes.Where(x => x.IdSchedule == scheduleId).Select(y => new FileTaskForSchedule
                {
                    Name = y.LocalPath,
                    Id = $"files-{y.DatabaseID}",
                    Type = TaskTypeEnum.File,
                    SpecificType = IBardLocalPath.Wrap(y.LocalPath, _logger) is SmbLocalPath ||
                        IBardLocalPath.Wrap(y.LocalPath, _logger) is FtpLocalPath ?
                            BackupSubtypeEnum.NetworkLocation :
                            BackupSubtypeEnum.LocalFile
                }).ToList();

                return fileTasks;
            }
        }

        /// <summary>
        /// Maps a local schedule Id to its API Guid. GetDbScheduleIdByApiId does the reverse
        /// lookup.
        /// </summary>
        public Guid GetDbScheduleApiId(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _dbScheduleRepository.GetScheduleGuid(scheduleId, GetContext(dbOptions));
        }

        /// <summary>
        /// Maps a local file schedule Id to its API Guid. GetFileScheduleIdByApiId does the reverse
        /// lookup.
        /// </summary>
        public Guid GetFileScheduleApiId(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _fileScheduleRepository.GetScheduleGuid(scheduleId, GetContext(dbOptions));
        }

        /// <summary>
        /// Returns the nullable result of the file schedule repository unchanged.
        /// </summary>
        public long? GetFileScheduleIdByApiId(Guid scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _fileScheduleRepository.GetScheduleIdByApiId(scheduleId, GetContext(dbOptions));
        }

        public long? GetDbScheduleIdByApiId(Guid scheduleId, IDbAccessOptions dbOptions = null)
        {
            return _dbScheduleRepository.GetScheduleIdByApiId(scheduleId, GetContext(dbOptions));
        }

        public DefaultSchedulesProperties GetDefaultFileScheduleProperties(long id, IDbAccessOptions dbOptions = null)
        {
            return _fileScheduleRepository.GetDefaultScheduleProperties(id, GetContext(dbOptions));
        }

        public DefaultSchedulesProperties GetDefaultDbScheduleProperties(long id, IDbAccessOptions dbOptions = null)
        {
            return _dbScheduleRepository.GetDefaultScheduleProperties(id, GetContext(dbOptions));
        }

        /// <summary>
        /// Looks up the new-schedule row by its API Guid and returns its Default value, or null
        /// when no row matches.
        /// </summary>
        public string GetDbScheduleDefault(Guid id, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules)))
            {
                var context = GetContext(dbOptions);
                var newSchedule = context.NewSchedules.FirstOrDefault(t => t.ApiID == id);

                return newSchedule?.Default;
            }
        }

        /// <summary>
        /// Counts the multi-file tasks bound to the schedule. ToList loads the matching rows inside
        /// the read lock, and Count is taken on the loaded list.
        /// </summary>
        public int GetFileTasksCount(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.MultiFileTask)))
            {
                var context = GetContext(dbOptions);
                return context.MultiFileTasks.Where(x => x.SchedulesId == scheduleId).ToList().Count;
            }
        }

        public string GetScheduleName(long scheduleId, IDbAccessOptions context)
        {
            return _schedulesRepository.GetScheduleName(scheduleId, context);
        }

        /// <summary>
        /// Resolves the schedule that owns a trigger by the trigger's local Id.
        /// </summary>
        public long GetScheduleIdByTriggerId(long triggerId, IDbAccessOptions context)
        {
            return _schedulesRepository.GetScheduleIdByTriggerId(triggerId, context);
        }

        public List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId, IDbAccessOptions context)
        {
            return _schedulesRepository.GetAllTriggersByScheduleId(scheduleId, context);
        }

        public long[] GetTriggerIdsForSchedule(long scheduleId, IDbAccessOptions context = null)
        {
            return _schedulesRepository.GetTriggerIdsForSchedule(scheduleId, context);
        }

        /// <summary>
        /// Takes a local trigger Id, not an API one.
        /// </summary>
        public TriggerType GetTriggerTypeByLocalId(long localTriggerId, IDbAccessOptions dbOptions)
        {
            return _schedulesRepository.GetTriggerTypeByLocalId(localTriggerId, dbOptions);
        }

        /// <summary>
        /// The nine default-schedule lookups cover the database, PostgreSQL and file kinds, each
        /// with an optimal, an often and a weekly variant. Each returns a nullable id from the
        /// general repository.
        /// </summary>
        public long? GetDefaultScheduleDbOptimalId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleDbOptimalId(context);
        }

        public long? GetDefaultScheduleDbOftenId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleDbOftenId(context);
        }

        public long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleDbWeeklyId(context);
        }

        public long? GetDefaultSchedulePostgresOptimalId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultSchedulePostgresOptimalId(context);
        }

        public long? GetDefaultSchedulePostgresOftenId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultSchedulePostgresOftenId(context);
        }

        public long? GetDefaultSchedulePostgresWeeklyId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultSchedulePostgresWeeklyId(context);
        }

        public long? GetDefaultScheduleFileOptimalId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleFileOptimalId(context);
        }

        public long? GetDefaultScheduleFileOftenId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleFileOftenId(context);
        }

        public long? GetDefaultScheduleFileWeeklyId(IDbAccessOptions context)
        {
            return _schedulesRepository.GetDefaultScheduleFileWeeklyId(context);
        }

        /// <summary>
        /// Holds write locks on Schedules and Triggers, like AddFileSchedule. newDefaultName,
        /// defaultTag and predefinedName are passed unchanged to the file schedule repository.
        /// </summary>
        public long UpdateFileSchedule(FileSchedule schedule, bool newDefaultName, Guid id, IDbAccessOptions dbOptions = null, string defaultTag = null, bool predefinedName = false)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules, TableType.Triggers)))
            {
                return _fileScheduleRepository.UpdateSchedule(schedule, newDefaultName, id, GetContext(dbOptions), defaultTag, predefinedName);
            }
        }

        /// <summary>
        /// Locks only Schedules and always passes false as the last argument, because this method
        /// has no predefinedName parameter.
        /// </summary>
        public long UpdateDbSchedule(DatabaseSchedule schedule, bool newDefaultName, Guid id, IDbAccessOptions dbOptions = null, string defaultTag = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules)))
            {
                return _dbScheduleRepository.UpdateSchedule(schedule, newDefaultName, id, GetContext(dbOptions), defaultTag, false);
            }
        }

        /// <summary>
        /// Sets the API Guid of the schedule with local Id id through the database schedule
        /// repository, under a write lock on Schedules.
        /// </summary>
        public void UpdateScheduleApiId(long id, Guid apiId, IDbAccessOptions dbOptions)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules)))
            {
                _dbScheduleRepository.UpdateScheduleApiId(id, apiId, GetContext(dbOptions));
            }
        }

        /// <summary>
        /// Forwarded to the general repository with the options, without a lock.
        /// </summary>
        public void SetScheduleNewRemoteId(long scheduleId, Guid newId, IDbAccessOptions dbOptions = null)
        {
            _schedulesRepository.SetScheduleNewRemoteId(scheduleId, newId, dbOptions);
        }

        /// <summary>
        /// Deletes through the file schedule repository without taking a lock here. DeleteSchedule
        /// below goes through the general repository instead.
        /// </summary>
        public void DeleteFileSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            _fileScheduleRepository.DeleteSchedule(scheduleId, GetContext(dbOptions));
        }

        public void DeleteDbSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            _dbScheduleRepository.DeleteSchedule(scheduleId, GetContext(dbOptions));
        }

        /// <summary>
        /// Passes the options rather than a resolved context, as the other general-repository calls
        /// do.
        /// </summary>
        public void DeleteSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            _schedulesRepository.DeleteSchedule(scheduleId, dbOptions);
        }
    }
}
