/*
 * Adds the time settings shared by the daily, weekly and monthly triggers.
 */
using Newtonsoft.Json;

using Schedules.TimeSettings;

namespace Schedules.AppTriggers
{
    public abstract class TriggerWithTimeSettings : Trigger
    {
        [JsonProperty("timeSettings")]
        public BaseTimeOption TimeSettings { get; set; }
    }
}
