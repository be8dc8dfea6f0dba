/*
 * Weekly trigger firing every WeeksInterval weeks (default 1) on the days set in the WeekDays flag
 * enum. A boolean property per weekday reads and edits one flag each and is hidden from XML, so
 * only WeekDays is serialized. IncludeDay adds a day from System.DayOfWeek by bit shift. Cloning,
 * equality and the hash add WeekDays and WeeksInterval to the inherited checks, and the
 * description lists the chosen days in Monday-to-Sunday order.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using CoreStructure.TaskScheduler.Enums;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class WeeklyTrigger : ScheduleTrigger
    {
        public WeeklyTrigger()
        {
            WeeksInterval = 1;
        }

        /// <summary>
        /// Stored as a short; the converter copies it to WeeksInterval of the new weekly trigger.
        /// </summary>
        public short WeeksInterval { get; set; }
        /// <summary>
        /// One flag per day; combinations are built with the per-day setters or IncludeDay.
        /// </summary>
        public DaysOfTheWeek WeekDays { get; set; }

        /// <summary>
        /// XmlIgnore keeps this derived view out of the XML, so WeekDays alone carries the days.
        /// </summary>
        [XmlIgnore]
        public bool IsMondayIncluded
        {
            get
            {
                // True only when the Monday bit is set, whatever other days are set.
                return (WeekDays & DaysOfTheWeek.Monday) == DaysOfTheWeek.Monday;
            }
            set
            {
                // Setting true ORs the Monday bit in; setting false masks it out with its
                // complement, leaving every other day unchanged.
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Monday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Monday;
                }
            }
        }
        [XmlIgnore]
        public bool IsTuesdayIncluded
        {
            get
            {
                // Same pattern as Monday: it tests, sets or clears only the Tuesday bit.
                return (WeekDays & DaysOfTheWeek.Tuesday) == DaysOfTheWeek.Tuesday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Tuesday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Tuesday;
                }
            }
        }
        [XmlIgnore]
        public bool IsWednesdayIncluded
        {
            get
            {
                // Reads the Wednesday bit; the setter below changes only that bit.
                return (WeekDays & DaysOfTheWeek.Wednesday) == DaysOfTheWeek.Wednesday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Wednesday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Wednesday;
                }
            }
        }
        [XmlIgnore]
        public bool IsThursdayIncluded
        {
            get
            {
                // Checks the Thursday bit alone; other days do not affect the result.
                return (WeekDays & DaysOfTheWeek.Thursday) == DaysOfTheWeek.Thursday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Thursday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Thursday;
                }
            }
        }
        [XmlIgnore]
        public bool IsFridayIncluded
        {
            get
            {
                // Friday bit test; the setter adds or removes just that flag.
                return (WeekDays & DaysOfTheWeek.Friday) == DaysOfTheWeek.Friday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Friday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Friday;
                }
            }
        }
        [XmlIgnore]
        public bool IsSaturdayIncluded
        {
            get
            {
                // Saturday bit test, independent of the other days.
                return (WeekDays & DaysOfTheWeek.Saturday) == DaysOfTheWeek.Saturday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Saturday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Saturday;
                }
            }
        }

        public override TriggerType Type
        {
            get { return TriggerType.Weekly; }
        }

        
        public override string Name
        {
            get { return Languages.Resource.Weekly; }
        }

        [XmlIgnore]
        public bool IsSundayIncluded
        {
            get
            {
                // Sunday bit test; its setter follows the same OR-and-mask pattern.
                return (WeekDays & DaysOfTheWeek.Sunday) == DaysOfTheWeek.Sunday;
            }
            set
            {
                if (value)
                {
                    WeekDays = WeekDays | DaysOfTheWeek.Sunday;
                }
                else
                {
                    WeekDays = WeekDays & ~DaysOfTheWeek.Sunday;
                }
            }
        }
        
        [XmlIgnore]
        public bool IsAllDaysIncluded
        {
            get
            {
                // True only when every bit in DaysOfTheWeek.All is set. It is read-only, so days
                // are changed through the per-day setters.
                return (WeekDays & DaysOfTheWeek.All) == DaysOfTheWeek.All;
            }
        }
       
        /// <summary>
        /// Copies the repeat interval, backup options, begin time, days and interval; Id and
        /// FirstRunTime keep their defaults.
        /// </summary>
        public override Trigger CloneTrigger()
        {
            return new WeeklyTrigger
            {
                RepeatInterval = RepeatInterval.CloneRepeatInterval(),
                DBBackupOptions = DBBackupOptions == null ? null : (DBBackupOptions)DBBackupOptions.Clone(),
                BeginTime = BeginTime,
                WeekDays = WeekDays,
                WeeksInterval = WeeksInterval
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

        /// <summary>
        /// Shifts 1 left by the DayOfWeek number, Sunday 0 to Saturday 6, so the DaysOfTheWeek
        /// flags must follow that order; Wednesday (3) yields the value 8. Days already set are
        /// kept.
        /// </summary>
        public void IncludeDay(System.DayOfWeek dayOfWeek)
        {
            int offset = (int)dayOfWeek;
            DaysOfTheWeek daysOfTheWeekToInclude = (DaysOfTheWeek)((1) << offset);
            WeekDays = WeekDays | daysOfTheWeekToInclude;
        }

        public override string Description
        {
            get
            {
                // Days are appended in Monday-to-Sunday order with a separator after each, then
                // the last separator is cut. For example, Monday and Friday give their localized
                // names joined by ", ".
                StringBuilder workDays = new StringBuilder();
                if (IsMondayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Monday).Append(", ");
                }

                if (IsTuesdayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Tuesday).Append(", ");
                }

                if (IsWednesdayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Wednesday).Append(", ");
                }

                if (IsThursdayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Thursday).Append(", ");
                }

                if (IsFridayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Friday).Append(", ");
                }

                if (IsSaturdayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Saturday).Append(", ");
                }

                if (IsSundayIncluded)
                {
                    workDays.Append(Languages.Resource.AOF_Sunday).Append(", ");
                }

                // Skipped when no day is set, since removing from an empty builder would throw.
                if (workDays.Length > 0)
                {
                    workDays.Remove(workDays.Length - ", ".Length, ", ".Length);
                }

                // WeeksInterval and the day list fill the localized template, followed by
                // ScheduleTrigger's time description.
                string retVal = String.Format(Languages.Resource.WeeklyRepeat, WeeksInterval, workDays);
                return retVal + " " + base.Description;
            }
        }

        /// <summary>
        /// Requires equal day flags and week interval, then base.Equals adds begin time, repeat
        /// interval and backup options.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<WeeklyTrigger>.Equals(this, obj, (dt1, dt2) =>
                dt1.WeekDays == dt2.WeekDays && dt1.WeeksInterval == dt2.WeeksInterval) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return EqualityHelper<WeeklyTrigger>.GetHashCode(base.GetHashCode(), WeeksInterval, WeekDays);
        }
    }
}
