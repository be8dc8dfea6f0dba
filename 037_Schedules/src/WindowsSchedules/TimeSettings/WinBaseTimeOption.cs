/*
 * Base for Windows-side time settings, mirroring BaseTimeOption. Each subclass reports its type
 * and converts back to the app-side option through the converter.
 */
using System;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.TimeSettings;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public abstract class WinBaseTimeOption
    {
        public abstract TimeSettingsType Type { get; }
        public abstract BaseTimeOption ConvertFromWinTimeOption(ITimeSettingsConverter converter);
    }
}
