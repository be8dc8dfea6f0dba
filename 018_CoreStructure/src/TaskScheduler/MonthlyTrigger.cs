/*
 * Monthly trigger firing on the days flagged in DaysOfMonth, a bool array created with 32 slots
 * whose index i is printed as day i + 1. It deep-copies that array when cloned and compares it
 * element by element for equality. Its description is a localized list of the chosen day numbers
 * followed by the inherited time description.
 */
using System;
using System.Linq;
using System.Text;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class MonthlyTrigger : ScheduleTrigger 
    {
        public MonthlyTrigger()
        {
            DaysOfMonth = new bool[32];
        }
        public bool[] DaysOfMonth { get; set; }

        public override TriggerType Type
        {
            get { return TriggerType.Monthly; }
        }
        public override string Name
        {
            get { return Languages.Resource.EveryMonth; }
        }

        public override Trigger CloneTrigger()
        {
            // A fresh array is filled so the clone and the original never share day flags.
            bool[] days = new bool[DaysOfMonth.Length];
            Array.Copy(DaysOfMonth, days, DaysOfMonth.Length);

            return new MonthlyTrigger
            {
                RepeatInterval = RepeatInterval.CloneRepeatInterval(),
                DBBackupOptions = DBBackupOptions == null ? null : (DBBackupOptions)DBBackupOptions.Clone(),
                BeginTime = BeginTime,
                DaysOfMonth = days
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
                // Lists the flagged day numbers joined by ", " and removes the trailing separator,
                // so flags at indexes 0, 14 and 30 give "1, 15, 31". With no flags the list is
                // empty.
                StringBuilder days = new StringBuilder();
                for (int i = 0; i < DaysOfMonth.Length; i++)
                {
                    if (DaysOfMonth[i])
                    {
                        days.Append(i + 1).Append(", ");
                    }
                }

                if (days.Length > 0)
                {
                    days.Remove(days.Length - ", ".Length, ", ".Length);
                }

                string retVal = String.Format(Languages.Resource.MonthlyRepeat, days);
                return retVal + " " + base.Description;
            }
        }

        public override bool Equals(object obj)
        {
            // Arrays match when they are the same reference, including two nulls, or when both are
            // non-null with equal contents. A null and a non-null array never match.
            return EqualityHelper<MonthlyTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.DaysOfMonth == dt2.DaysOfMonth
                || (dt1.DaysOfMonth != null && dt2.DaysOfMonth != null
                    && dt1.DaysOfMonth.SequenceEqual(dt2.DaysOfMonth))) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<MonthlyTrigger>.GetHashCode(base.GetHashCode(),
                DaysOfMonth == null ? 0 : EqualityHelper<MonthlyTrigger>.GetHashCode(DaysOfMonth));
        }
    }
}
