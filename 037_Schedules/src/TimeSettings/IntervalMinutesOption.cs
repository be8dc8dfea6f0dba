/*
 * A time setting holding an interval in whole minutes, serialized as "intervalMinutes".
 * TriggerValidator rejects values below 15. Conversion hands this concrete type to the converter's
 * matching overload.
 */
using Newtonsoft.Json;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.TimeSettings
{
    public class IntervalMinutesOption : BaseTimeOption
    {
        [JsonProperty("intervalMinutes")]
        public int IntervalMinutes { get; set; }

        public override TimeSettingsType Type => TimeSettingsType.IntervalMinutes;

        public override WinBaseTimeOption ConvertToWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertToWinTimeOption(this);
        }
    }
}
