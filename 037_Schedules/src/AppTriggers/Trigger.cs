/*
 * Base for all app triggers: each subclass reports its TriggerType, accepts converter and
 * validator visitors, and exposes that type as the camel-case "type" JSON field that
 * JsonTriggerConverter reads back to pick the subclass.
 */
using Newtonsoft.Json;

using Schedules.Converters.ConversionHelpers;
using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;

namespace Schedules.AppTriggers
{
    public abstract class Trigger
    {
        [JsonIgnore]
        public abstract TriggerType Type { get; }

        public abstract object ConvertToSysSchedule(IAppToWinTriggerConverter visitor);
        public abstract bool Validate(ITriggerValidator validator);

        [JsonProperty("type")]
        public string StringType => Type.ToString().ToCamelCase();
    }
}
