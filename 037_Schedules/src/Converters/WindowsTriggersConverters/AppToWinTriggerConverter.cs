/*
 * Visitor that builds Task Scheduler triggers from app triggers; each app trigger's
 * ConvertToSysSchedule calls the overload for its own type. Daily, weekly and monthly triggers are
 * created with placeholder constructor values, given their timing by ConvertTimeOptions, and then
 * given their day, week or month fields. An events trigger becomes a list that holds an
 * IdleTrigger only when idle is enabled. The three helper converters are created once in the
 * constructor and reused for every call.
 */
using System.Collections.Generic;

using Microsoft.Win32.TaskScheduler;

using Schedules.AppTriggers;
using Schedules.Converters.ConversionHelpers;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.TimeSettings;
using Schedules.WindowsSchedules.TimeSettings;

using DailyTrigger = Schedules.AppTriggers.DailyTrigger;
using MonthlyTrigger = Schedules.AppTriggers.MonthlyTrigger;

namespace Schedules.Converters.WindowsTriggersConverters
{
    public class AppToWinTriggerConverter : IAppToWinTriggerConverter
    {
        private readonly DaysWeekConverter _daysWeekConverter;
        private readonly MonthComponentsConverter _monthComponentsConverter;
        private readonly ITimeSettingsConverter _timeSettingsConverter;

        public AppToWinTriggerConverter()
        {
            _daysWeekConverter = new DaysWeekConverter();
            _monthComponentsConverter = new MonthComponentsConverter();
            _timeSettingsConverter = new TimeSettingsConverter();
        }

        public Microsoft.Win32.TaskScheduler.DailyTrigger Convert(DailyTrigger trigger)
        {
            // The interval of 1 passed to the constructor is overwritten below by DaysInterval.
            var result = new Microsoft.Win32.TaskScheduler.DailyTrigger(1);
            ConvertTimeOptions(trigger, result);
            result.DaysInterval = trigger.DaysInterval;

            return result;
        }

        public Microsoft.Win32.TaskScheduler.WeeklyTrigger Convert(AppTriggers.WeeklyTrigger trigger)
        {
            // Sunday and interval 1 are placeholders, replaced by the app's weekdays and interval
            // once the time options are applied.
            var result = new Microsoft.Win32.TaskScheduler.WeeklyTrigger(DaysOfTheWeek.Sunday, 1);
            ConvertTimeOptions(trigger, result);
            result.DaysOfWeek = _daysWeekConverter.ConvertToDaysOfTheWeek(trigger.WeekDays);
            result.WeeksInterval = trigger.WeeksInterval;

            return result;
        }

        public List<Microsoft.Win32.TaskScheduler.Trigger> Convert(EventsTrigger trigger)
        {
            var sysTriggers = new List<Microsoft.Win32.TaskScheduler.Trigger>();
            // When idle is disabled the list is empty; IdlenessMinutes is not carried over.
            if (trigger.Events.computerIdle.Enabled)
            {
                sysTriggers.Add(new IdleTrigger());
            }

            return sysTriggers;
        }

        public Microsoft.Win32.TaskScheduler.MonthlyTrigger Convert(AppTriggers.MonthlyTrigger trigger)
        {
            var result = new Microsoft.Win32.TaskScheduler.MonthlyTrigger(1, MonthsOfTheYear.AllMonths);
            ConvertTimeOptions(trigger, result);
            // Months are always set to all months, since the app's monthly trigger carries only
            // days and the last-day flag.
            result.MonthsOfYear = MonthsOfTheYear.AllMonths;
            result.RunOnLastDayOfMonth = trigger.LastDay;
            // Day flags become day numbers; for example, days 1 and 15 selected give [1, 15].
            result.DaysOfMonth = _monthComponentsConverter.ConvertToDayNumbers(trigger.DaysOfMonth);

            return result;
        }

        /// <summary>
        /// Each time-settings type sets only its own fields. BeginTime sets StartBoundary;
        /// RepeatInterval sets the start, interval and duration; IntervalMinutes sets the start and
        /// interval; IntervalActionLimit sets only the interval. A null TimeSettings throws on the
        /// Type access, and any other type leaves the trigger's defaults in place.
        /// </summary>
        private void ConvertTimeOptions(TriggerWithTimeSettings appTrigger, Microsoft.Win32.TaskScheduler.Trigger trigger)
        {
            BaseTimeOption appTimeOptions = appTrigger.TimeSettings;
            switch (appTrigger.TimeSettings.Type)
            {
                case Enums.TimeSettingsType.BeginTime:
                    var beginTimeWinOptions = (((BeginTimeOption)appTimeOptions).ConvertToWinTimeOption(_timeSettingsConverter));
                    trigger.StartBoundary = ((WinBeginTimeOption)beginTimeWinOptions).StartBoundary;

                    break;

                case Enums.TimeSettingsType.RepeatInterval:
                    var winRepeatIntervalOption = (((RepeatIntervalOption)appTimeOptions)
                        .ConvertToWinTimeOption(_timeSettingsConverter));
                    trigger.StartBoundary = ((WinRepeatIntervalOption)winRepeatIntervalOption).StartBoundary;
                    trigger.Repetition.Interval = ((WinRepeatIntervalOption)winRepeatIntervalOption).Interval;
                    trigger.Repetition.Duration = ((WinRepeatIntervalOption)winRepeatIntervalOption).Duration;

                    break;

                case Enums.TimeSettingsType.IntervalMinutes:
                    var intervalMinutesWinOption = (((IntervalMinutesOption)appTimeOptions).ConvertToWinTimeOption(_timeSettingsConverter));
                    // TimeSettingsConverter builds this Windows option from the interval alone, so
                    // StartBoundary is whatever that option holds by itself.
                    trigger.StartBoundary = ((WinIntervalMinutesOption)intervalMinutesWinOption).StartBoundary;
                    trigger.Repetition.Interval = ((WinIntervalMinutesOption)intervalMinutesWinOption).Interval;

                    break;

                case Enums.TimeSettingsType.IntervalActionLimit:
                    var intervalActionLimitWinOption = (((IntervalActionLimitOption)appTimeOptions)
                        .ConvertToWinTimeOption(_timeSettingsConverter));
                    // No start boundary is set here, so the trigger keeps the one it was
                    // constructed with.
                    trigger.Repetition.Interval = ((WinIntervalActionLimitOption)intervalActionLimitWinOption).Interval;

                    break;
            }
        }
    }
}
