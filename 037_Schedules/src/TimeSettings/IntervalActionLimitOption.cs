/*
 * A time setting holding an integer limit, serialized as "intervalActionLimit". TriggerValidator
 * accepts this setting without inspecting the value. Conversion passes this concrete type to the
 * converter so that its matching overload runs.
 */
using Newtonsoft.Json;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.TimeSettings
{
    public class IntervalActionLimitOption : BaseTimeOption
    {
        [JsonProperty("intervalActionLimit")]
        public int IntervalActionLimit { get; set; }

        public override TimeSettingsType Type => TimeSettingsType.IntervalActionLimit;

        public override WinBaseTimeOption ConvertToWinTimeOption(ITimeSettingsConverter converter)
        {
            return converter.ConvertToWinTimeOption(this);
        }
    }
}
