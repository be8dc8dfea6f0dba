/*
 * A Windows-side repeating interval. Its start boundary is not passed in; it is read from the
 * clock when the object is built, with Kind reset to Unspecified. As a result, two instances built
 * at different moments have different StartBoundary values.
 */
using System;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public class WinIntervalMinutesOption : WinBaseTimeOption
    {
        public DateTime StartBoundary { get; }
        public TimeSpan Interval { get; }

        public WinIntervalMinutesOption(TimeSpan interval)
        {
            StartBoundary = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
            Interval = interval;
        }

        public override TimeSettingsType Type => TimeSettingsType.IntervalMinutes;

        public override BaseTimeOption ConvertFromWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertFromWinTimeOption(this);
        }
    }
}
