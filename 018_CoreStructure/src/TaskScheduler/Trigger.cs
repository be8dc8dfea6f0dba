/*
 * Root of the legacy trigger hierarchy, holding an optional database id, a first run time, backup
 * options and a repeat interval. Subclasses supply type, name, cloning, visitor dispatch and
 * conversion to the new model. Clone forwards to CloneTrigger so ICloneable callers get the typed
 * copy. Equality here covers only the repeat interval and backup options.
 */
using System;
using Helpers;
using Utils.DateTimeExtensions;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public abstract class Trigger : ICloneable
    {
        public long? Id { get; set; }

        public abstract TriggerType Type { get; }
        public abstract string Name { get; }
        private DateTime _firstRunTime;

        public  DBBackupOptions DBBackupOptions { get; set; }

        public virtual bool CanSetTimeMode
        {
            get { return false; }
        }

        /// <summary>
        /// Both are created here so Description and Equals can dereference them on a new trigger.
        /// </summary>
        protected Trigger()
        {
           DBBackupOptions = new DBBackupOptions();
           RepeatInterval = new RepeatInterval();
        }

        public DateTime FirstRunTime
        {
            get
            {
                return _firstRunTime;
            }
            set
            {
                _firstRunTime = value;
            }
        }

        public RepeatInterval RepeatInterval { get; set; }

        public object Clone()
        {
            return CloneTrigger();
        }

        public virtual string Description
        {
            get
            {
                if (RepeatInterval.Enabled)
                {
                    return String.Format(Languages.Resource.BeginAt,
                      RepeatInterval.DurationSpan.ToSmallFormat(),
                      RepeatInterval.RepeatSpan.ToSmallFormat());
                }

                // With repeats disabled the description is empty, and subclasses append it after a
                // space.
                return "";
            }
        }

        public abstract Trigger CloneTrigger();
        public abstract void Accept(ITriggerVisitor visitor);

        public abstract Schedules.AppTriggers.Trigger Convert(MigrationToNewSchedules.IFromIbardToAppTriggersConverter converter);

        /// <summary>
        /// Id and FirstRunTime take no part in equality. The hash uses only RepeatInterval, which
        /// stays consistent because equal triggers have equal intervals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<Trigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.RepeatInterval.Equals(dt2.RepeatInterval)
                && dt1.DBBackupOptions.Equals(dt2.DBBackupOptions)
                );
        }

        public override int GetHashCode()
        {
            return EqualityHelper<Trigger>.GetHashCode(RepeatInterval);
        }

    }
}
