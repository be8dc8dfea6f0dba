/*
 * Validates each schedule kind through its own overload and returns a bool.
 */
namespace Schedules.Validation
{
    public interface IScheduleValidator
    {
        bool Validate(Schedules.FileSchedule fileSchedule);
        bool Validate(Schedules.DatabaseSchedule databaseSchedule);
    }
}
