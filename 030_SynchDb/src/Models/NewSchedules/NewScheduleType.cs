/*
 * Distinguishes the two new schedule kinds: file schedules and database schedules.
 */
namespace SynchDb.Models.NewSchedules
{
    public enum NewScheduleType
    {
        FileSchedule,
        DbSchedule
    }
}
