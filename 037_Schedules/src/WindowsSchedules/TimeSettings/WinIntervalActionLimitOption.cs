/*
 * The Windows-side form of the action-limit setting, holding a TimeSpan interval where the app
 * side holds an integer. Conversion passes this concrete type to the converter to get the app-side
 * option back.
 */
using System;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public class WinIntervalActionLimitOption : WinBaseTimeOption
    {
        public TimeSpan Interval { get; }

        public WinIntervalActionLimitOption(TimeSpan interval)
        {
            Interval = interval;
        }

        public override TimeSettingsType Type => TimeSettingsType.IntervalActionLimit;

        public override BaseTimeOption ConvertFromWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertFromWinTimeOption(this);
        }
    }
}
