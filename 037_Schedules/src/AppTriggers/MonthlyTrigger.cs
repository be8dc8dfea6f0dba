/*
 * Models a schedule that runs on chosen days of the month or on the month's last day, with shared
 * time settings. It dispatches to converter and validator visitors like the other triggers.
 */
using System;

using Newtonsoft.Json;

using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;

namespace Schedules.AppTriggers
{
    [Serializable]
    public class MonthlyTrigger : TriggerWithTimeSettings
    {
        [JsonProperty("lastDay")]
        public bool LastDay { get; set; }

        /// <summary>
        /// Index 0 is day 1; for example [true, false, true, ...] becomes day numbers 1 and 3 in
        /// MonthComponentsConverter.
        /// </summary>
        [JsonProperty("daysOfMonth")]
        public bool[] DaysOfMonth { get; set; }

        public override TriggerType Type => TriggerType.Monthly;

        public MonthlyTrigger()
        {
            // Starts with 31 false entries, so a trigger built without JSON data has a full-length
            // mask with no chosen days.
            DaysOfMonth = new bool[31];
        }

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
