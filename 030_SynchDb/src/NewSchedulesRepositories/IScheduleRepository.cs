/*
 * Generic store for new schedules of any type derived from Schedules.Schedules.Schedule. It can
 * add, update or delete a schedule, and fetch one or all of them.
 */
using Schedules.Schedules;
using System.Collections.Generic;

namespace SynchDb.NewSchedulesRepositories
{
    public interface IScheduleRepository<T> where T:Schedules.Schedules.Schedule
    {
        long AddNewSchedule(T schedule);

        long UpdateNewSchedule(T schedule);

        void DeleteNewSchedule(long scheduleId);

        T GetNewSchedule(long scheduleId);

        List<T> GetNewSchedules();
    }
}
