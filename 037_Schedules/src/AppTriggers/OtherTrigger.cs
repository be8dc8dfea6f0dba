/*
 * Holds an Other-kind trigger with idle settings serialized as JSON, and passes itself to
 * converter and validator visitors.
 */
using System;

using Newtonsoft.Json;

using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;

namespace Schedules.AppTriggers {
    [Serializable]
    public class OtherTrigger : Trigger {
        public override TriggerType Type { get => TriggerType.Other; }
        [JsonProperty("idleOption")]
        public bool IdleOption { get; set; }
        [JsonProperty("idleTime")]
        public uint? IdleTime { get; set; }
        /// <summary>
        /// Passing this statically selects the visitor's OtherTrigger overload; the result is
        /// untyped object.
        /// </summary>
        public override object  ConvertToSysSchedule(IAppToWinTriggerConverter visitor) =>  visitor.Convert(this);

        public override bool Validate(ITriggerValidator validator) => validator.Validate(this);
    }
}
