/*
 * Models a trigger driven by system events rather than by a clock. The only event shown is
 * computer idle, carried in the nested Events and ComputerIdle objects under camel-case JSON keys.
 */
using System;

using Newtonsoft.Json;

using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;

namespace Schedules.AppTriggers
{
    [Serializable]
    public class EventsTrigger : Trigger
    {
        [JsonProperty("events")]
        public Events Events { get; set; }

        public override TriggerType Type => TriggerType.Events;

        public override object ConvertToSysSchedule(IAppToWinTriggerConverter visitor)
        {
            return visitor.Convert(this);
        }

        public override bool Validate(ITriggerValidator validator)
        {
            return validator.Validate(this);
        }
    }

    [Serializable]
    public class Events
    {
        [JsonProperty("computerIdle")]
        public ComputerIdle computerIdle { get; set; }
    }

    [Serializable]
    public class ComputerIdle
    {
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [JsonProperty("idlenessMinutes")]
        public uint? IdlenessMinutes { get; set; }
    }
}
