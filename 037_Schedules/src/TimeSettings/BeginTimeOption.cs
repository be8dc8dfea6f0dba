/*
 * A time setting holding one start time as a TimeSpan, serialized as "beginTime". Conversion
 * passes this concrete type to the converter, so the converter overload for BeginTimeOption is
 * chosen at compile time.
 */
using System;
using Newtonsoft.Json;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.TimeSettings
{
    public class BeginTimeOption : BaseTimeOption
    {
        [JsonProperty("beginTime")]
        public TimeSpan BeginTime { get; set; }

        public override TimeSettingsType Type => TimeSettingsType.BeginTime;

        public override WinBaseTimeOption ConvertToWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertToWinTimeOption(this);
        }
    }
}
