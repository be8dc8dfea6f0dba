/*
 * A weekly trigger that is stored as JSON and hands its own conversion and validation to visitors.
 * Each visitor gets it by its concrete type.
 */
using Newtonsoft.Json;
using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Validation;
using System;
using System.Text;

namespace Schedules.AppTriggers
{
    public class WeeklyTrigger : TriggerWithTimeSettings
    {
        [JsonProperty("weeksInterval")]
        public short WeeksInterval { get; set; }

        [JsonProperty("weekDays")]
        public bool[] WeekDays { get; set; }

        public override TriggerType Type => TriggerType.Weekly;

        public WeeklyTrigger()
        {
            this.WeeksInterval = 1;
            // There are seven day flags and all are false by default. This class does not fix
            // which index stands for which day.
            this.WeekDays = new bool[7];
        }

        public override object ConvertToSysSchedule(IAppToWinTriggerConverter visitor)
        {
            // Passing this with its concrete static type picks the WeeklyTrigger overload of
            // Convert, which is double dispatch by overload.
            return visitor.Convert(this);
        }

        public override bool Validate(ITriggerValidator validator)
        {
            return validator.Validate(this);
        }
    }
}
