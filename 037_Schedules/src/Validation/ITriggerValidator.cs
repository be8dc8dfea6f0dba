/*
 * A validation visitor: a trigger's Validate passes itself here, so the overload for its concrete
 * type runs, as WeeklyTrigger does.
 */
using Schedules.TimeSettings;

namespace Schedules.Validation
{
    public interface ITriggerValidator
    {
        bool Validate(AppTriggers.DailyTrigger trigger);
        bool Validate(AppTriggers.WeeklyTrigger trigger);
        bool Validate(AppTriggers.EventsTrigger trigger);
        bool Validate(AppTriggers.MonthlyTrigger trigger);
    }
}
