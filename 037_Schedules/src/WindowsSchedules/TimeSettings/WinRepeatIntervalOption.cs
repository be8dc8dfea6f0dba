/*
 * Windows-side repetition within a window: a start boundary with its Kind reset to Unspecified,
 * how long repetition lasts, and how often it fires. WinTimeOptionFactory builds it when a
 * trigger's repetition has a nonzero duration. Conversion returns the app-side option through the
 * converter.
 */
using System;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public class WinRepeatIntervalOption : WinBaseTimeOption
    {
        public DateTime StartBoundary { get; }
        
        public TimeSpan Duration { get; }
        
        public TimeSpan Interval { get; }

        public override TimeSettingsType Type => TimeSettingsType.RepeatInterval;
        
        public WinRepeatIntervalOption(DateTime startBoundary, TimeSpan duration, TimeSpan interval)
        {
            StartBoundary = DateTime.SpecifyKind(startBoundary, DateTimeKind.Unspecified);
            Duration = duration;
            Interval = interval;
        }

        public override BaseTimeOption ConvertFromWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertFromWinTimeOption(this);
        }
    }
}
