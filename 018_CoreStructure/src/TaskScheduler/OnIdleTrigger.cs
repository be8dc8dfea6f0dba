/*
 * Trigger tied to idle time, deriving from Trigger directly so it has no begin time. It clones
 * itself, converts to an event trigger through the migration converter, and adds IdleTime to the
 * inherited equality and hash.
 */
using System;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class OnIdleTrigger : Trigger
    {
        public override TriggerType Type
        {
            get { return TriggerType.OnIdle; }
        }

        public uint IdleTime { get; set; }
        public override string Name
        {
            get { return Languages.Resource.AfterIdleTime; }
        }

        /// <summary>
        /// Copies the repeat interval, backup options and IdleTime; Id and FirstRunTime keep their
        /// defaults.
        /// </summary>
        public override Trigger CloneTrigger()
        {
            return new OnIdleTrigger
            {
                RepeatInterval = RepeatInterval.CloneRepeatInterval(),
                DBBackupOptions = DBBackupOptions == null ? null : (DBBackupOptions)DBBackupOptions.Clone(),
                IdleTime = IdleTime
            };
        }

        public override void Accept(ITriggerVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override Schedules.AppTriggers.Trigger Convert(MigrationToNewSchedules.IFromIbardToAppTriggersConverter converter)
        {
            return converter.Convert(this);
        }

        public override string Description
        {
            get
            {
                // base.Description is Trigger's, which is empty unless the repeat interval is
                // enabled, so the result may end with a single space.
                return String.Format(Languages.Resource.DuringOnIdleTime, IdleTime) + " " + base.Description;
            }
        }

        public override bool Equals(object obj)
        {
            return EqualityHelper<OnIdleTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.IdleTime == dt2.IdleTime) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<OnIdleTrigger>.GetHashCode(base.GetHashCode(), IdleTime);
        }
    }
}
