/*
 * Fields shared by every schedule. Id is nullable, and Type is virtual so subclasses can fix or
 * restrict it.
 */
using Schedules.Enums;

namespace Schedules.Schedules
{
    public abstract class Schedule
    {
        public long? Id { get; set; }

        public string Name { get; set; }

        public bool RunTaskAfterBreak { get; set; }

        public bool IsAdvancedSchedule { get; set; }

        public virtual ScheduleType Type { get; set; }
    }
}
