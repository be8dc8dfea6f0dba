/*
 * Generic schedule storage, limited to Schedule subtypes, in which every operation runs on a
 * SynchEntitiesDbContext that the caller supplies. A schedule has both a local long id and a Guid
 * API id, and GetScheduleGuid and GetScheduleIdByApiId convert between the two.
 */
using System;
using System.Collections.Generic;
using Schedules.Schedules;
using CoreStructure;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler.Enums;

namespace SynchDb.DomainReposities.Schedules
{
    public interface ISchedulesRepository <T> where T : Schedule
    {
        long AddSchedule(T schedule, Guid id, CoreStructure.TaskScheduler.ScheduleType scheduleType, NewScheduleType newScheduleType, SynchEntitiesDbContext context);

        T GetSchedule(long scheduleId, SynchEntitiesDbContext context);

        T GetScheduleByGuid(Guid scheduleId, SynchEntitiesDbContext context);

        List<T> GetSchedules(SynchEntitiesDbContext context);

        Guid GetScheduleGuid(long scheduleId, SynchEntitiesDbContext context);

        /// <summary>
        /// The result is nullable, whereas GetScheduleGuid returns a plain Guid.
        /// </summary>
        long? GetScheduleIdByApiId(Guid scheduleId, SynchEntitiesDbContext context);

        DefaultSchedulesProperties GetDefaultScheduleProperties(long id, SynchEntitiesDbContext context);

        /// <summary>
        /// Returns a long, as AddSchedule does, and the two trailing parameters are optional.
        /// </summary>
        long UpdateSchedule(T schedule, bool newDefaultName, Guid id, SynchEntitiesDbContext context,
            string defaultTag = null, bool predefinedName = false);

        void UpdateScheduleApiId(long id, Guid apiId, SynchEntitiesDbContext context);

        void DeleteSchedule(long scheduleId, SynchEntitiesDbContext context);
    }
}
