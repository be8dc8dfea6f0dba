/*
 * Reads and updates schedule and trigger rows for the scheduling layer. Each method first takes a
 * read or write lock from the lock manager for the tables it touches, then gets a context from
 * GetContext and queries ScheduleNames, NewSchedules or NewTriggers. When a trigger row is
 * missing, the trigger lookup removes the matching Windows schedule. It then tries to recover the
 * schedule id from a trigger deleted within the last hour that has an identical live twin. The
 * public default-schedule getters each pass a one-letter code to GetDefaultScheduleByType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Exceptions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NLog;
using Schedules.AppTriggers;
using Schedules.Converters.JsonConverters;
using Schedules.TimeSettings;
using Schedules.WindowsSchedules;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;
using Trigger = Schedules.AppTriggers.Trigger;

namespace SynchDb.DomainReposities.Schedules
{
    /// <summary>
    /// Implements IScheduleRepository. Methods never touch the context without holding a lock from
    /// _lockManager for the tables they read or write.
    /// </summary>
    public class SchedulesRepository : DomainRepositoryBase, IScheduleRepository
    {
        /// <summary>
        /// Used only when a trigger id has no row, to remove the operating-system schedule left
        /// behind for it.
        /// </summary>
        private readonly IWindowsScheduleManager _windowsScheduleManager;
        /// <summary>
        /// Turns a trigger id into the name under which its Windows schedule is registered.
        /// </summary>
        private readonly IScheduleNamingService _scheduleNamingService;

        /// <summary>
        /// The lock manager, logger and context retriever go to the base class, which supplies
        /// _lockManager, _logger and GetContext to every method here.
        /// </summary>
        public SchedulesRepository(IWindowsScheduleManager windowsScheduleManager, IScheduleNamingService scheduleNamingService, IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever)
            :base(lockManager, logger, contextRetriever)
        {
            _windowsScheduleManager = windowsScheduleManager;
            _scheduleNamingService = scheduleNamingService;
        }

        /// <summary>
        ///     Gets all schedules for WPF operations (replacement for scheduling service).
        /// </summary>
        /// <param name="onlyPreDefinedSchedules"></param>
        /// <returns></returns>
        public List<Schedule> GetSchedules(bool onlyPreDefinedSchedules, IDbAccessOptions dbOptions = null)
        {
            // The read lock covers the whole loop, because the query below runs lazily while
            // foreach enumerates it.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules)))
            {
                var context = GetContext(dbOptions);
                var list = new List<Schedule>();

                // With the flag set, rows whose Default is "N" are excluded; otherwise every
                // ScheduleNames row is read.
                var scheduleNames = onlyPreDefinedSchedules
                    ? context.ScheduleNames.Where(s => s.Default != "N")
                    : context.ScheduleNames;

                foreach (var scheduleNameEntry in scheduleNames)
                {
                    // A row that ToSchedule cannot turn into a schedule returns null and is
                    // skipped, so one bad row does not fail the whole list.
                    var schedule = scheduleNameEntry.ToSchedule();

                    if (schedule == null)
                    {
                        continue;
                    }

                    // The id is copied from the row after conversion, so every returned Schedule
                    // carries its database key.
                    schedule.Id = scheduleNameEntry.ScheduleId;
                    list.Add(schedule);
                }

                return list;
            }
        }

        /// <summary>
        ///     Gets default schedule "often" id
        /// </summary>
        /// <returns></returns>
        public long? GetDefaultScheduleFileOftenId(IDbAccessOptions dbOptions)
            => GetDefaultScheduleByType("F", dbOptions);

        /// <summary>
        ///     Gets default schedule "optimal" id
        /// </summary>
        /// <returns></returns>
        public long? GetDefaultScheduleFileOptimalId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("O", dbOptions);

        /// <summary>
        ///     Gets default schedule "weekly" id
        /// </summary>
        /// <returns></returns>
        public long? GetDefaultScheduleFileWeeklyId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("E", dbOptions);

        /// <summary>
        ///     Gets default schedule for dbs: "often" id
        /// </summary>
        /// <returns></returns>
        public long? GetDefaultScheduleDbOftenId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("D", dbOptions);

        /// <summary>
        ///     Gets default schedule for dbs: "optimal" id
        /// </summary>
        public long? GetDefaultScheduleDbOptimalId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("B", dbOptions);

        /// <summary>
        ///     Gets default schedule for dbs: "weekly" id
        /// </summary>
        public long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("W", dbOptions);

        /// <summary>
        ///     Gets default schedule for Postgres dbs: "often" id
        /// </summary>
        public long? GetDefaultSchedulePostgresOftenId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("P", dbOptions);

        /// <summary>
        ///     Gets default schedule for Postgres dbs: "optimal" id
        /// </summary>
        public long? GetDefaultSchedulePostgresOptimalId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("R", dbOptions);

        /// <summary>
        ///     Gets default schedule for Postgres dbs: "weekly" id
        /// </summary>
        public long? GetDefaultSchedulePostgresWeeklyId(IDbAccessOptions dbOptions)
            =>GetDefaultScheduleByType("S", dbOptions);

        /// <summary>
        ///     Gets local schedule ID by local trigger ID
        /// </summary>
        /// <param name="triggerId"></param>
        /// <param name="dbOptions"></param>
        /// <returns></returns>
        public long GetScheduleIdByTriggerId(long triggerId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Triggers)))
            {
                var dbContext = GetContext(dbOptions);

                var trigger = dbContext.NewTriggers
                    .FirstOrDefault(t => t.NewTriggerId == triggerId);

                // No live trigger row means the id is stale. The OS schedule is deleted before the
                // recovery attempt, so it is removed even when the exception below is thrown.
                if (trigger == null)
                {
                    _logger.Info("{message} {triggerId}", "Delete schedule from OS", triggerId);
                    _windowsScheduleManager.DeleteWindowsSchedule(_scheduleNamingService.GetScheduleName(triggerId));

                    // Recovery succeeds only if the trigger was soft-deleted within the last hour
                    // and a live trigger with the same schedule and identical JSON exists.
                    TryGetDeletedTriggerScheduleId(triggerId, dbContext, out var matchedTriggerScheduleId);
                    if (matchedTriggerScheduleId.HasValue)
                    {
                        return matchedTriggerScheduleId.Value;
                    }

                    _logger.Warn("{message} {triggerId}", "Exception: trigger is null", triggerId);
                    // Thrown only when neither a live trigger nor a recovered schedule id was
                    // found.
                    throw new DBScheduleNotFoundException(triggerId);
                }

                _logger.Info("{message} {triggerId} {scheduleId}", "Getting schedule id", triggerId,
                    trigger.NewScheduleId);

                return trigger.NewScheduleId;
            }
        }

        public string GetScheduleName(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules)))
            {
                var dbContext = GetContext(dbOptions);

                var schedule = dbContext.NewSchedules
                    .FirstOrDefault(s => s.NewScheduleId == scheduleId);

                if(schedule == null)
                {
                    // An unknown id is an error here, unlike GetTriggerIdsForSchedule, which
                    // returns an empty array.
                    throw new DbOrFileScheduleNotFoundException(scheduleId);
                }

                return schedule.Name;
            }
        }

        public long[] GetTriggerIdsForSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            // Triggers is locked along with Schedules because Include loads the schedule's trigger
            // rows in the same query.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules, TableType.Schedules, TableType.Triggers)))
            {
                var dbContext = GetContext(dbOptions);

                var schedule = dbContext.NewSchedules
                    .Include(x => x.NewTriggers)
                    .FirstOrDefault(s => s.NewScheduleId == scheduleId);

                if (schedule == null)
                {
                    // An unknown schedule gives an empty array, so callers can loop without a null
                    // check.
                    return new long[0];
                }

                var triggerIds = schedule.NewTriggers
                    .Select(t => t.NewTriggerId)
                    .ToArray();

                return triggerIds;
            }
        }

        public List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId, IDbAccessOptions dbOptions)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules, TableType.Triggers)))
            {
                var dbContext = GetContext(dbOptions);

                var schedule = dbContext.NewSchedules.Include(x => x.NewTriggers).FirstOrDefault(s => s.NewScheduleId == scheduleId);

                if (schedule == null)
                {
                    // An unknown schedule gives null here, not an empty list, so callers must
                    // check for it.
                    return null;
                }

                // Each JsonTrigger is deserialized with the trigger and time-settings converters,
                // so the concrete Trigger and BaseTimeOption types are rebuilt. Malformed JSON
                // throws and aborts the whole list. ToList materializes it while the lock is still
                // held.
                var wrapperTriggers = schedule.NewTriggers.Select(x => new TriggerWrapper
                        {
                            Id = x.NewTriggerId,
                            Trigger = JsonConvert.DeserializeObject<Trigger>(x.JsonTrigger, new JsonTriggerConverter<Trigger>(), new JsonTimeSettingsConverter<BaseTimeOption>())
                        })
                        .ToList();
                return wrapperTriggers;
            }
        }

        public TriggerType GetTriggerTypeByLocalId(long localTriggerId, IDbAccessOptions dbOptions)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Triggers)))
            {
                var dbContext = GetContext(dbOptions);

                // Single throws if no trigger has this id, or if more than one does.
                var trigger = dbContext.NewTriggers.Single(t => t.NewTriggerId == localTriggerId);

                return trigger.Type;
            }
        }

        public void SetScheduleNewRemoteId(long scheduleId, Guid newId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Schedules)))
            {
                var dbContext = GetContext(dbOptions);

                // First throws if the schedule id is unknown. The write lock is held because the
                // row is changed and saved.
                var scheduleName = dbContext.NewSchedules.First(t => t.NewScheduleId == scheduleId);

                scheduleName.ApiID = newId;
                dbContext.SaveChanges();
            }
        }

        public void DeleteSchedule(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            // RootNodes is write-locked together with Schedules while the ScheduleNames row is
            // removed.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes, TableType.Schedules)))
            {
                var dbContext = GetContext(dbOptions);

                var scheduleItem = dbContext.ScheduleNames.FirstOrDefault(sch => sch.ScheduleId == scheduleId);

                // Deleting an id that does not exist does nothing.
                if (scheduleItem == null)return;

                dbContext.ScheduleNames.Remove(scheduleItem);

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Attempts to find a schedule ID for a given trigger ID by reconstructing event, in case the trigger was deleted.
        /// </summary>
        /// <param name="originalTriggerId">The trigger ID to search for schedule ID by</param>
        /// <param name="dbContext">DB context</param>
        /// <param name="matchedTriggerScheduleId">The schedule Id of a matching trigger</param>
        private void TryGetDeletedTriggerScheduleId(
            long originalTriggerId,
            SynchEntitiesDbContext dbContext, out long? matchedTriggerScheduleId)
        {
            // Starts as null so every early return reports no match.
            matchedTriggerScheduleId = null;

            _logger.Info("{message}{triggerId}", "Starting process to get schedule ID for trigger", originalTriggerId);

            // IgnoreQueryFilters drops the context's global query filters so rows with IsDeleted
            // set can be returned. The cutoff is one hour before UtcNow: a trigger deleted 30
            // minutes ago qualifies, one deleted 90 minutes ago does not.
            var deletedTrigger = dbContext.NewTriggers
                .Where(trigger => trigger.IsDeleted
                                  && trigger.DeletionDate != null
                                  && trigger.DeletionDate > DateTime.UtcNow.AddHours(-1))
                .IgnoreQueryFilters()
                .FirstOrDefault(trigger => trigger.NewTriggerId == originalTriggerId);

            if (deletedTrigger == null)
            {
                _logger.Info("{message}", "No matching deleted trigger found for ID");
                return;
            }

            // This query keeps the query filters and looks for a trigger on the same schedule
            // whose JSON text is exactly equal, that is, a replacement for the deleted one. Its
            // NewScheduleId is therefore the deleted trigger's schedule id.
            var matchedTrigger = dbContext.NewTriggers
                .FirstOrDefault(trigger => trigger.NewScheduleId == deletedTrigger.NewScheduleId
                                           && trigger.JsonTrigger == deletedTrigger.JsonTrigger);

            if (matchedTrigger != null)
            {
                matchedTriggerScheduleId = matchedTrigger.NewScheduleId;
                _logger.Info("{message}{triggerId}", "Found matching trigger. Returning schedule ID", matchedTriggerScheduleId);
            }
            else
            {
                _logger.Info("{message}", "No matching trigger found for deleted trigger with ID");
            }
        }

        /// <summary>
        /// Returns the id of the first NewSchedules row whose Default equals the code (F, O, E, D,
        /// B, W, P, R or S from the getters above), or null if none has it. If several rows share a
        /// code, no ordering decides which one is returned.
        /// </summary>
        private long? GetDefaultScheduleByType(string type, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Schedules)))
            {
                var dbContext = GetContext(dbOptions);

                var schedule = dbContext.NewSchedules
                    .FirstOrDefault(s => s.Default == type);

                if (schedule == null)
                {
                    return null;
                }

                return schedule.NewScheduleId;
            }
        }
    }
}
