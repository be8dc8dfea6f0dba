/*
 * The Windows-side form of a single start time. The constructor keeps the DateTime's ticks but
 * resets its Kind to Unspecified, so a UTC or local boundary is handled as plain clock time.
 * Conversion returns the app-side option through the converter.
 */
using System;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public class WinBeginTimeOption : WinBaseTimeOption
    {
        public DateTime StartBoundary { get; }

        public WinBeginTimeOption(DateTime startBoundary)
        {
            StartBoundary = DateTime.SpecifyKind(startBoundary, DateTimeKind.Unspecified);
        }
        
        public override TimeSettingsType Type => TimeSettingsType.BeginTime;

        public override BaseTimeOption ConvertFromWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertFromWinTimeOption(this);
        }
    }
}
