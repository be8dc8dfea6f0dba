/*
 * Declares schedule queries shared by database and file backups: listing schedules, resolving
 * default schedule ids, mapping triggers to schedules, replacing remote ids and deleting
 * schedules. The Schedule and TriggerType aliases at the top choose between same-named types in
 * different namespaces.
 */
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.TaskScheduler;
using SynchDb.Models.NewSchedules;
using Schedule = CoreStructure.TaskScheduler.Schedule;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;

namespace SynchDb.DomainReposities.Schedules
{
    public interface IScheduleRepository
    {
        List<Schedule> GetSchedules(bool onlyPreDefinedSchedules, IDbAccessOptions context);
        /// <summary>
        /// The nine default-id getters cover three kinds (database, Postgres, file) times three
        /// cadences (optimal, often, weekly). Each returns a nullable long.
        /// </summary>
        long? GetDefaultScheduleDbOptimalId(IDbAccessOptions context);
        long? GetDefaultScheduleDbOftenId(IDbAccessOptions context);
        long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresOptimalId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresOftenId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresWeeklyId(IDbAccessOptions context);
        long? GetDefaultScheduleFileOptimalId(IDbAccessOptions context);
        long? GetDefaultScheduleFileOftenId(IDbAccessOptions context);
        long? GetDefaultScheduleFileWeeklyId(IDbAccessOptions context);
        long GetScheduleIdByTriggerId(long triggerId, IDbAccessOptions context);
        string GetScheduleName(long scheduleId, IDbAccessOptions context);
        /// <summary>
        /// Returns an array of ids, whereas the getter below returns TriggerWrapper objects.
        /// </summary>
        long[] GetTriggerIdsForSchedule(long scheduleId, IDbAccessOptions context = null);
        List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId, IDbAccessOptions context);
        TriggerType GetTriggerTypeByLocalId(long localTriggerId, IDbAccessOptions dbOptions);
        void SetScheduleNewRemoteId(long scheduleId, System.Guid newId, IDbAccessOptions dbOptions = null);
        void DeleteSchedule(long scheduleId, IDbAccessOptions dbOptions = null);
    }
}
