/*
 * Base for app-side time settings. The enum Type is left out of JSON and written instead as a
 * string under "type", passed through ToCamelCase. Each subclass converts itself to its
 * Windows-side counterpart through the converter.
 */
using Newtonsoft.Json;
using Schedules.Converters.ConversionHelpers;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Enums;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.TimeSettings
{
    public abstract class BaseTimeOption
    {
        [JsonIgnore]
        public abstract TimeSettingsType Type { get; }

        [JsonProperty("type")]
        public string StringType => Type.ToString().ToCamelCase();

        public abstract WinBaseTimeOption ConvertToWinTimeOption(ITimeSettingsConverter converter);
    }
}
