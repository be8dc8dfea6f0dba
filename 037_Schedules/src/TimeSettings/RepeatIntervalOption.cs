/*
 * A time setting that repeats within a window: begin and end times plus an interval in minutes,
 * each under its own JSON name. TriggerValidator checks only that the interval is at least 15 and
 * never compares begin with end. Conversion uses the converter overload for this type.
 */
using System;
using Newtonsoft.Json;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.TimeSettings
{
    public class RepeatIntervalOption : BaseTimeOption
    {
        [JsonProperty("beginTime")]
        public TimeSpan BeginTime { get; set; }
        [JsonProperty("endTime")]
        public TimeSpan EndTime { get; set; }
        [JsonProperty("intervalMinutes")]
        public int IntervalMinutes { get; set; }

        public override TimeSettingsType Type => TimeSettingsType.RepeatInterval;

        public override WinBaseTimeOption ConvertToWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertToWinTimeOption(this);
        }
    }
}
