/*
 * Builds a localized text for a schedule trigger. GetTriggerDescription(Trigger) dispatches on
 * Type to one overload per kind. Each overload first has GetTimeSettingsDescription store the
 * time-of-day text in Description, then formats the day part from a resource string and appends a
 * space and that stored text. The overloads depend on that call order, since Description is the
 * only link between the two steps.
 */
using Schedules.AppTriggers;
using Schedules.Enums;
using Schedules.TimeSettings;
using System;
using System.Text;
using Utils.DateTimeExtensions;

namespace ApiErp
{
    class TriggerDescription
    {
        /// <summary>
        /// Holds the time-of-day part set by the last GetTimeSettingsDescription call; IntervalMinutes
        /// or an unknown type keeps the previous value, which is null on a new instance.
        /// </summary>
        public string Description { get;private set; }

        void GetTimeSettingsDescription(BaseTimeOption timeOption)
        {
            switch (timeOption.Type)
            {
                case TimeSettingsType.BeginTime:
                    Description = string.Format(Languages.Resource.BeginAt, ((BeginTimeOption)timeOption).BeginTime.ToSmallFormat());
                    break;

                case TimeSettingsType.IntervalMinutes:
                    break;

                case TimeSettingsType.RepeatInterval:
                    // IntervalMinutes is turned into a TimeSpan before formatting, so 90 is passed
                    // as 1 hour 30 minutes.
                    Description = string.Format(Languages.Resource.DoFromDuringEvery, ((RepeatIntervalOption)timeOption).BeginTime.ToSmallFormat(), ((RepeatIntervalOption)timeOption).EndTime.ToSmallFormat(), TimeSpan.FromMinutes(((RepeatIntervalOption)timeOption).IntervalMinutes).ToSmallFormat());
                    break;
            }
        }

        string GetTriggerDescription(DailyTrigger trigger)
        {
            GetTimeSettingsDescription(trigger.TimeSettings);

            string triggerDescription = string.Format(Languages.Resource.DailyRepeat, trigger.DaysInterval);
            // If Description is still null, concatenation treats it as empty and the result ends
            // in a single space.
            return triggerDescription + " " + Description;
        }

        string GetTriggerDescription(WeeklyTrigger trigger)
        {
            GetTimeSettingsDescription(trigger.TimeSettings);

            var weekDaysBuilder = new StringBuilder();
            // WeekDays is read from index 0 as Monday through index 6 as Sunday, so it needs at
            // least seven entries.
            if (trigger.WeekDays[0])
                weekDaysBuilder.Append(Languages.Resource.AOF_Monday).Append(", ");
            if (trigger.WeekDays[1])
                weekDaysBuilder.Append(Languages.Resource.AOF_Tuesday).Append(", ");
            if (trigger.WeekDays[2])
                weekDaysBuilder.Append(Languages.Resource.AOF_Wednesday).Append(", ");
            if (trigger.WeekDays[3])
                weekDaysBuilder.Append(Languages.Resource.AOF_Thursday).Append(", ");
            if (trigger.WeekDays[4])
                weekDaysBuilder.Append(Languages.Resource.AOF_Friday).Append(", ");
            if (trigger.WeekDays[5])
                weekDaysBuilder.Append(Languages.Resource.AOF_Saturday).Append(", ");
            if (trigger.WeekDays[6])
                weekDaysBuilder.Append(Languages.Resource.AOF_Sunday).Append(", ");

            // With indices 0 and 2 set, the builder holds the Monday and Wednesday names, each
            // followed by a comma and space. Removing the last two characters leaves them joined
            // by one separator. With no days set, the day list passed to the format is empty.
            if (weekDaysBuilder.Length > 0)
                weekDaysBuilder.Remove(weekDaysBuilder.Length - ", ".Length, ", ".Length);

            string triggerDescription = string.Format(Languages.Resource.WeeklyRepeat, trigger.WeeksInterval, weekDaysBuilder);
            return triggerDescription + " " + Description;
        }

        string GetTriggerDescription(MonthlyTrigger trigger)
        {
            GetTimeSettingsDescription(trigger.TimeSettings);

            var daysOfMonthBuilder = new StringBuilder();
            for (var day = 0; day < trigger.DaysOfMonth.Length; day++)
            {
                // Index 0 is day 1, so indices 0 and 14 set produce 1, 15.
                if (trigger.DaysOfMonth[day])
                    daysOfMonthBuilder.Append(day + 1).Append(", ");
            }

            if (daysOfMonthBuilder.Length > 0)
            {
                daysOfMonthBuilder.Remove(daysOfMonthBuilder.Length - ", ".Length, ", ".Length);
            }

            string triggerDescription = string.Format(Languages.Resource.MonthlyRepeat, daysOfMonthBuilder);
            return triggerDescription + " " + Description;
        }

        internal string GetTriggerDescription(Trigger trigger)
        {
            // Each cast assumes Type matches the runtime class; a mismatch throws
            // InvalidCastException.
            switch (trigger.Type)
            {
                case TriggerType.Daily:
                    return GetTriggerDescription((DailyTrigger)trigger);
                case TriggerType.Weekly:
                    return GetTriggerDescription((WeeklyTrigger)trigger);
                case TriggerType.Monthly:
                    return GetTriggerDescription((MonthlyTrigger)trigger);
                // Event triggers and unknown types have no description; callers get null.
                case TriggerType.Events:
                    return null;
                default:
                    return null;
            }
        }
    }
}
