/*
 * Per-type trigger checks, called back by the triggers through ITriggerValidator. Daily, weekly
 * and monthly triggers share the time-setting check, then each checks its own counts. Event
 * triggers are checked only on the idle setting, and an idle time above 1440 minutes throws
 * instead of returning false.
 */
using System;
using Schedules.AppTriggers;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.Validation
{
    public class TriggerValidator : ITriggerValidator
    {

        private const int MaxLengthOfIdlenessMinutes = 1440;  // 24 hours

        private bool ValidateTimeSettings(BaseTimeOption option)
        {
            // A trigger with no time setting counts as valid.
            if (option == null)
            {
                return true;
            }

            switch (option.Type)
            {
                case TimeSettingsType.BeginTime: 
                    return true;

                case TimeSettingsType.IntervalMinutes:
                    // The casts rely on each subclass reporting a fixed Type that matches its
                    // class. Example: an interval of 14 fails and 15 passes.
                    return ((IntervalMinutesOption) option).IntervalMinutes >= 15;

                case TimeSettingsType.RepeatInterval:
                    return ((RepeatIntervalOption) option).IntervalMinutes >= 15;

                default:
                    return true;
            }
        }
    
        public bool Validate(DailyTrigger trigger)
        {
            var isTimeSettingsSetCorrectly = ValidateTimeSettings(trigger.TimeSettings);
            var isCorrectNumberOfDays = trigger.DaysInterval > 0;

            return isTimeSettingsSetCorrectly && isCorrectNumberOfDays; 
        }

        public bool Validate(WeeklyTrigger trigger)
        {
            var isTimeSettingsSetCorrectly = ValidateTimeSettings(trigger.TimeSettings);
            // WeekDays needs exactly 7 entries, and the interval must run from 1 to 52 weeks.
            var isCorrectSevenWeekDays = trigger.WeekDays.Length == 7;
            var isCorrectNumberOfWeeks = trigger.WeeksInterval > 0 && trigger.WeeksInterval <= 52;
            
            return isTimeSettingsSetCorrectly && isCorrectSevenWeekDays && isCorrectNumberOfWeeks;
        }

        public bool Validate(EventsTrigger trigger)
        {
            // Idle enabled with no minute count fails. A count over the limit throws even when
            // idle is disabled; for example, 1441 throws and 1440 passes.
            if (trigger.Events.computerIdle.Enabled && trigger.Events.computerIdle.IdlenessMinutes == null)
            {
                return false;
            }

            if (trigger.Events.computerIdle.IdlenessMinutes > MaxLengthOfIdlenessMinutes)
            {
                throw new ArgumentOutOfRangeException(nameof(trigger.Events.computerIdle.IdlenessMinutes));
            }
            
            return true;
        }

        public bool Validate(MonthlyTrigger trigger)
        {
            var isTimeSettingsSetCorrectly = ValidateTimeSettings(trigger.TimeSettings);
            // DaysOfMonth needs exactly 31 entries; what the entries contain is not checked here.
            var isCorrectNumberOfDaysInMonth = trigger.DaysOfMonth.Length == 31;
            
            return isTimeSettingsSetCorrectly && isCorrectNumberOfDaysInMonth;
        }
    }
}
