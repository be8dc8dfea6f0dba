/*
 * Reverse mapping that rebuilds app triggers from Task Scheduler triggers. For daily, weekly and
 * monthly triggers, WinTimeOptionFactory first classifies the Windows trigger's timing as a
 * Windows time option. ConvertTimeOptions then turns that option into the app option through
 * TimeSettingsConverter. The day, week or month fields are copied afterwards. All helpers are
 * created once in the constructor and shared across calls.
 */
using System.Collections.Generic;

using Microsoft.Win32.TaskScheduler;

using Schedules.AppTriggers;
using Schedules.Converters.ConversionHelpers;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.TimeSettings;
using Schedules.WindowsSchedules.TimeSettings;

using DailyTrigger = Microsoft.Win32.TaskScheduler.DailyTrigger;
using MonthlyTrigger = Microsoft.Win32.TaskScheduler.MonthlyTrigger;
using WeeklyTrigger = Microsoft.Win32.TaskScheduler.WeeklyTrigger;

namespace Schedules.Converters.WindowsTriggersConverters
{
    public class WinToAppTriggerConverter : IWinToAppTriggerConverter
    {
        private readonly DaysWeekConverter _daysWeekConverter;
        private readonly MonthComponentsConverter _monthComponentsConverter;
        private readonly ITimeSettingsConverter _timeSettingsConverter;
        private readonly WinTimeOptionFactory _winTimeOptionFactory;

        public WinToAppTriggerConverter()
        {
            _daysWeekConverter = new DaysWeekConverter();
            _monthComponentsConverter = new MonthComponentsConverter();
            _timeSettingsConverter = new TimeSettingsConverter();
            _winTimeOptionFactory = new WinTimeOptionFactory();
        }

        public AppTriggers.DailyTrigger Convert(DailyTrigger trigger)
        {
            var result = new AppTriggers.DailyTrigger();

            // Classification must come first, because ConvertTimeOptions chooses its branch from
            // the option's Type.
            var winTimeSettings = _winTimeOptionFactory.GetTimeOption(trigger);
            ConvertTimeOptions(trigger, result, winTimeSettings);

            result.DaysInterval = trigger.DaysInterval;

            return result;
        }

        public AppTriggers.WeeklyTrigger Convert(WeeklyTrigger trigger)
        {
            var result = new AppTriggers.WeeklyTrigger();

            var winTimeSettings = _winTimeOptionFactory.GetTimeOption(trigger);
            ConvertTimeOptions(trigger, result, winTimeSettings);

            result.WeeksInterval = trigger.WeeksInterval;
            // The Task Scheduler flags become a seven-entry mask with Monday first.
            result.WeekDays = _daysWeekConverter.ConvertFromDaysOfTheWeek(trigger.DaysOfWeek);

            return result;
        }

        public AppTriggers.EventsTrigger Convert(List<Microsoft.Win32.TaskScheduler.Trigger> trigger)
        {
            // Returns a new EventsTrigger with Events unset, whatever the list holds.
            return new AppTriggers.EventsTrigger();
        }

        public AppTriggers.MonthlyTrigger Convert(MonthlyTrigger trigger)
        {
            var result = new AppTriggers.MonthlyTrigger();

            var winTimeSettings = _winTimeOptionFactory.GetTimeOption(trigger);
            ConvertTimeOptions(trigger, result, winTimeSettings);

            result.LastDay = trigger.RunOnLastDayOfMonth;
            // Day numbers become a 31-entry mask; months of the year are not read, matching the
            // forward converter, which always writes all months.
            result.DaysOfMonth = _monthComponentsConverter.ConvertFromDayNumbers(trigger.DaysOfMonth);

            return result;
        }

        /// <summary>
        /// Handles BeginTime, RepeatInterval and IntervalMinutes only; any other type, such as
        /// IntervalActionLimit, leaves appTrigger.TimeSettings unchanged, which is null for new
        /// daily and monthly triggers.
        /// </summary>
        private void ConvertTimeOptions(Microsoft.Win32.TaskScheduler.Trigger trigger, AppTriggers.TriggerWithTimeSettings appTrigger,
            WinBaseTimeOption winTimeSettings)
        {
            switch (winTimeSettings.Type)
            {
                case Enums.TimeSettingsType.BeginTime:
                    var timeSettings = ((WinBeginTimeOption)winTimeSettings).ConvertFromWinTimeOption(_timeSettingsConverter);
                    appTrigger.TimeSettings = timeSettings;

                    break;

                case Enums.TimeSettingsType.RepeatInterval:
                    var repeatInterval = ((WinRepeatIntervalOption)winTimeSettings).ConvertFromWinTimeOption(_timeSettingsConverter);
                    appTrigger.TimeSettings = repeatInterval;

                    break;

                case Enums.TimeSettingsType.IntervalMinutes:
                    var intervalMinutes = ((WinIntervalMinutesOption)winTimeSettings).ConvertFromWinTimeOption(_timeSettingsConverter);
                    appTrigger.TimeSettings = intervalMinutes;

                    break;
            }
        }
    }
}
