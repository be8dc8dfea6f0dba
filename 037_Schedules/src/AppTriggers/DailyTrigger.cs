/*
 * Models a schedule that fires every DaysInterval days with shared time settings, and passes
 * itself to a converter or validator visitor so that the overload for its own type is chosen.
 */
using Newtonsoft.Json;

using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;

namespace Schedules.AppTriggers
{
    public class DailyTrigger : TriggerWithTimeSettings
    {
        /// <summary>
        /// AppToWinTriggerConverter copies this value unchanged into the Task Scheduler trigger's
        /// DaysInterval.
        /// </summary>
        [JsonProperty("daysInterval")]
        public short DaysInterval { get; set; }
        public override TriggerType Type => TriggerType.Daily;

        public override object ConvertToSysSchedule(IAppToWinTriggerConverter visitor)
        {
            return visitor.Convert(this);
        }

        public override bool Validate(ITriggerValidator validator)
        {
            return validator.Validate(this);
        }
    }
}
