/*
 * Pairs a Schedule with a next run time; both are set once in the constructor and never changed.
 */
using System;

using Schedules.Schedules;

namespace InactivityTracker
{
    public class ScheduleWrapper
    {
        readonly Schedule _schedule;
        readonly DateTime _nextRunTime;

        public ScheduleWrapper(Schedule schedule, DateTime nextRunTime)
        {
            _schedule = schedule;
            _nextRunTime = nextRunTime;
        }
    }
}
