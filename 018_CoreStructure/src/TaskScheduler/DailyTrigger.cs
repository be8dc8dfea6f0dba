/*
 * Schedule trigger that carries a DaysInterval day spacing on top of the begin time inherited from
 * ScheduleTrigger. It supplies its own type, localized name and description, and copies itself
 * through CloneTrigger. It hands itself to visitors and to the migration converter by double
 * dispatch, so the converter overload for DailyTrigger is chosen.
 */
using System;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class DailyTrigger : ScheduleTrigger
    {
        public short DaysInterval { get; set; }

        public override TriggerType Type
        {
            get { return TriggerType.Daily; }
        }
        public override string Name
        {
            get { return Languages.Resource.Daily; }
        }

        public override void Accept(ITriggerVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the converter overload for DailyTrigger, which maps the time settings and copies
        /// DaysInterval.
        /// </summary>
        public override Schedules.AppTriggers.Trigger Convert(MigrationToNewSchedules.IFromIbardToAppTriggersConverter converter)
        {
            return converter.Convert(this);
        }
        public override string Description
        {
            get
            {
                return String.Format(Languages.Resource.DailyRepeat, DaysInterval) + " " + base.Description;
            }
        }
        /// <summary>
        /// Copies the begin time, a cloned repeat interval, and a cloned DBBackupOptions when
        /// present. Id and FirstRunTime keep their defaults in the clone.
        /// </summary>
        public override Trigger CloneTrigger()
        {
            return new DailyTrigger()
            {
                BeginTime = BeginTime,
                RepeatInterval = RepeatInterval.CloneRepeatInterval(),
                DBBackupOptions = DBBackupOptions == null ? null : (DBBackupOptions)DBBackupOptions.Clone(),
                DaysInterval = DaysInterval
            };
        }

        /// <summary>
        /// Compares DaysInterval here, then base.Equals checks begin time, repeat interval and
        /// backup options.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<DailyTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.DaysInterval == dt2.DaysInterval) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<DailyTrigger>.GetHashCode(base.GetHashCode(), DaysInterval);
        }
    }
}
