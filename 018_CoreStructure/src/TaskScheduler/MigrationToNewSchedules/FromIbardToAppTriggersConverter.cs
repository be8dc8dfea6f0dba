/*
 * Turns legacy trigger objects into the trigger types of the Schedules.AppTriggers model. Each
 * trigger's Convert method calls back into the matching overload here, so the trigger's runtime
 * type selects the conversion. Time-based triggers share ConvertTimeOptions, which picks one of
 * three time-setting shapes from the repeat interval. Weekly days go from a flag enum to a
 * seven-element array, and the idle trigger becomes an event trigger.
 */
using Schedules.Converters.TimeSettingsConverters;
using Schedules.TimeSettings;
using System;
using System.Linq;
using CoreStructure.TaskScheduler.Enums;

namespace CoreStructure.TaskScheduler.MigrationToNewSchedules
{
    public class FromIbardToAppTriggersConverter : IFromIbardToAppTriggersConverter
    {
        private readonly ITimeSettingsConverter _timeSettingsConverter;

        public FromIbardToAppTriggersConverter()
        {
            _timeSettingsConverter = new TimeSettingsConverter();
        }

        public Schedules.AppTriggers.DailyTrigger Convert(DailyTrigger dailyTrigger)
        {
            var appTrigger = new Schedules.AppTriggers.DailyTrigger();

            ConvertTimeOptions(appTrigger, dailyTrigger);

            appTrigger.DaysInterval = dailyTrigger.DaysInterval;

            return appTrigger;
        }

        public Schedules.AppTriggers.WeeklyTrigger Convert(WeeklyTrigger weeklyTrigger)
        {
            var appTrigger = new Schedules.AppTriggers.WeeklyTrigger();

            ConvertTimeOptions(appTrigger, weeklyTrigger);

            appTrigger.WeeksInterval = weeklyTrigger.WeeksInterval;
            appTrigger.WeekDays = ConvertFromDaysOfTheWeek(weeklyTrigger.WeekDays);
            return appTrigger;
        }

        /// <summary>
        /// Only the idle event is enabled, and IdleTime is copied unchanged into IdlenessMinutes.
        /// The old trigger's repeat interval is not carried over.
        /// </summary>
        public Schedules.AppTriggers.EventsTrigger Convert(OnIdleTrigger onIdleTrigger)
        {
            var appTrigger = new Schedules.AppTriggers.EventsTrigger();

            appTrigger.Events.computerIdle.Enabled = true;
            appTrigger.Events.computerIdle.IdlenessMinutes = onIdleTrigger.IdleTime;

            return appTrigger;
        }

        public Schedules.AppTriggers.MonthlyTrigger Convert(MonthlyTrigger monthlyTrigger)
        {
            var appTrigger = new Schedules.AppTriggers.MonthlyTrigger();

            ConvertTimeOptions(appTrigger, monthlyTrigger);

            // A 32-element array is trimmed to its first 31 entries. Any other length is passed on
            // as the same array instance, not a copy.
            if (monthlyTrigger.DaysOfMonth.Length == 32)
            {
                appTrigger.DaysOfMonth = monthlyTrigger.DaysOfMonth.Take(monthlyTrigger.DaysOfMonth.Length - 1).ToArray();
            }
            else
            {
                appTrigger.DaysOfMonth = monthlyTrigger.DaysOfMonth;
            }

            return appTrigger;
        }


        /// <summary>
        /// Picks the time setting from the repeat interval. Disabled gives only a begin time.
        /// Enabled with zero duration gives only an interval and drops BeginTime. Otherwise it
        /// gives a window from BeginTime to BeginTime plus duration. Example: begin 08:00, duration
        /// 4 h and repeat 30 min give 08:00 to 12:00 every 30 minutes.
        /// </summary>
        private void ConvertTimeOptions(Schedules.AppTriggers.TriggerWithTimeSettings appTrigger,
            ScheduleTrigger oldTrigger)
        {
            if (!oldTrigger.RepeatInterval.Enabled)
            {
                appTrigger.TimeSettings = new BeginTimeOption()
                {
                    BeginTime = oldTrigger.BeginTime
                };
            }
            else if (oldTrigger.RepeatInterval.DurationSpan == TimeSpan.Zero)
            {
                // TotalMinutes is truncated by the int cast, so a 90-second repeat becomes 1
                // minute.
                appTrigger.TimeSettings = new IntervalMinutesOption()
                {
                    IntervalMinutes = (int)oldTrigger.RepeatInterval.RepeatSpan.TotalMinutes
                };
            }
            else
            {
                appTrigger.TimeSettings = new RepeatIntervalOption()
                {
                    BeginTime = oldTrigger.BeginTime,
                    EndTime = oldTrigger.BeginTime + oldTrigger.RepeatInterval.DurationSpan,
                    IntervalMinutes = (int)oldTrigger.RepeatInterval.RepeatSpan.TotalMinutes
                };
            }
        }

        /// <summary>
        /// Maps the flags to a Monday-first array, index 0 for Monday through 6 for Sunday. For
        /// example, Monday|Friday yields true at 0 and 4 only, and no flags gives all false.
        /// </summary>
        private bool[] ConvertFromDaysOfTheWeek(DaysOfTheWeek daysOfTheWeek)
        {
            bool[] result = new bool[7];

            if ((daysOfTheWeek & DaysOfTheWeek.Monday) == DaysOfTheWeek.Monday)
                result[0] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Tuesday) == DaysOfTheWeek.Tuesday)
                result[1] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Wednesday) == DaysOfTheWeek.Wednesday)
                result[2] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Thursday) == DaysOfTheWeek.Thursday)
                result[3] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Friday) == DaysOfTheWeek.Friday)
                result[4] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Saturday) == DaysOfTheWeek.Saturday)
                result[5] = true;

            if ((daysOfTheWeek & DaysOfTheWeek.Sunday) == DaysOfTheWeek.Sunday)
                result[6] = true;

            return result;
        }
    }
}
