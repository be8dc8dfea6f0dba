/*
 * Monthly trigger on one weekday in a chosen week of the month, defaulting to Monday of the first
 * week. Like the other schedule triggers, it clones itself, accepts visitors and extends equality
 * and hashing with its own two fields. It has no conversion to the new trigger model.
 */
using System;
using CoreStructure.TaskScheduler.Enums;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class MonthlyDaysOfWeekTrigger : ScheduleTrigger
    {
        public MonthlyDaysOfWeekTrigger()
        {
            WeekDay = DayOfWeek.Monday;
            WeekOfMonth = WeekOfTheMonth.FirstWeek;
        }
        public DayOfWeek WeekDay { get; set; }
        public WeekOfTheMonth WeekOfMonth { get; set; }

        public override TriggerType Type
        {
            get { return TriggerType.MonthlyDaysOfWeek; }
        }
        public override string Name
        {
            get { return Languages.Resource.MonthlyOnSelectedDays; }
        }

        public override Trigger CloneTrigger()
        {
            return new MonthlyDaysOfWeekTrigger
            {
                RepeatInterval = RepeatInterval.CloneRepeatInterval(),
                DBBackupOptions = DBBackupOptions == null ? null : (DBBackupOptions)DBBackupOptions.Clone(),
                BeginTime = BeginTime,
                WeekDay = WeekDay,
                WeekOfMonth= WeekOfMonth
            };
        }

        public override void Accept(ITriggerVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Always throws NotSupportedException, so any schedule holding this trigger cannot be
        /// migrated by ScheduleConverter.
        /// </summary>
        public override Schedules.AppTriggers.Trigger Convert(MigrationToNewSchedules.IFromIbardToAppTriggersConverter converter)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Requires equal week of month and weekday, then defers to ScheduleTrigger for begin time,
        /// repeat interval and backup options.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<MonthlyDaysOfWeekTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.WeekOfMonth == dt2.WeekOfMonth && dt1.WeekDay == dt2.WeekDay) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<MonthlyDaysOfWeekTrigger>.GetHashCode(base.GetHashCode(), WeekOfMonth, WeekDay);
        }

    }
}
