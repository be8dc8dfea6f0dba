/*
 * The kinds of schedule, stored as int, with implicit values 0 to 2.
 */
namespace Schedules.Enums
{
    public enum ScheduleType : int
    {
        FileSchedule,
        DatabaseSchedule,
        PostgresSchedule
    }
}
