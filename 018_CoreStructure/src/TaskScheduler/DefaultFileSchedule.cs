/*
 * Builds the preset schedules for file backups with the same triggers as the database presets, but
 * with no change to backup options. Each method tags the schedule with its own fixed File preset
 * type rather than one taken from the argument. The Optional attribute lets callers omit that
 * argument. Start times come from the local clock at call time. Clone overrides the base copy so
 * copies stay DefaultFileSchedule and hold their own trigger copies.
 */
using System;
using System.Runtime.InteropServices;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using Helpers;
using Schedules.Helpers;
using Languages;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class DefaultFileSchedule : Schedule
    {
        /// <summary>
        /// Copies Id, Name and Type, then clones each trigger into a new collection so the copy's
        /// triggers are independent. IsAdvancedSchedule stays at the base constructor's true.
        /// </summary>
        public override object Clone()
        {
            var ret = new DefaultFileSchedule {
                Id = this.Id,
                Name = this.Name,
                Type = this.Type
            };
            var newTriggers = new PersistenceCollection<Trigger>();
            foreach (var trigger in Triggers)
            {
                newTriggers.Add(trigger.CloneTrigger());
            }
            ret.Triggers = newTriggers;

            return ret;
        }

        public override Schedule GetDefaultOptimalSchedule([Optional]ScheduleType scheduleType)
        {
            // Type is always FileOptimalBackupDefault here, whatever scheduleType holds.
            var currentSchedule = new DefaultFileSchedule {Type = ScheduleType.FileOptimalBackupDefault, Name = Resource.Optimal};

            var trigger = new WeeklyTrigger()
            {
                IsMondayIncluded = true,
                IsWednesdayIncluded = true,
                IsTuesdayIncluded = true,
                IsThursdayIncluded = true,
                IsFridayIncluded = true,
                IsSaturdayIncluded = false,
                IsSundayIncluded = false
            };
            // Takes the current local time of day; a call at 09:12:40 starts the weekday trigger
            // at 09:12:40.
            trigger.BeginTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            var wt = trigger;
            currentSchedule.Triggers.Add(wt);

            return currentSchedule;
        }

        public override Schedule GetDefaultOftenSchedule([Optional]ScheduleType scheduleType)
        {
            // Type is always FileOftenBackupDefault here.
            var currentSchedule = new DefaultFileSchedule {Type = ScheduleType.FileOftenBackupDefault, Name = Resource.Often};

            var trigger = new DailyTrigger();
            // The hour is fixed at 8 and the minutes and seconds come from the clock; a call at
            // 16:20:05 gives 08:20:05.
            trigger.BeginTime = new TimeSpan(08, DateTime.Now.Minute, DateTime.Now.Second);

            // Overrides the constructor's 23:59 duration with ten hours while keeping a one-hour
            // repeat span.
            var ri = new RepeatInterval(){RepeatSpan = TimeSpan.FromHours(1), DurationSpan = new TimeSpan(10, 00, 0)};

            // One means every day.
            trigger.DaysInterval = 1;
            trigger.RepeatInterval = ri;

            currentSchedule.Triggers.Add(trigger);

            return currentSchedule;
        }

        public override Schedule GetDefaultWeeklySchedule([Optional]ScheduleType scheduleType)
        {
            // Type is always FileWeeklyBackupDefault here.
            var currentSchedule = new DefaultFileSchedule {Type = ScheduleType.FileWeeklyBackupDefault, Name = Resource.WeeklySchedule};

            var trigger = new WeeklyTrigger();
            trigger.BeginTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            
            // Only the current weekday is included and the other six are cleared. A call on a
            // Thursday therefore gives a trigger that fires on Thursdays only.
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    trigger.IsMondayIncluded = true;
                    trigger.IsWednesdayIncluded = trigger.IsTuesdayIncluded = trigger.IsThursdayIncluded = trigger.IsSaturdayIncluded = trigger.IsSundayIncluded = trigger.IsFridayIncluded = false;
                    break;
                case DayOfWeek.Tuesday:
                    trigger.IsTuesdayIncluded = true;
                    trigger.IsWednesdayIncluded =  trigger.IsMondayIncluded = trigger.IsThursdayIncluded = trigger.IsSaturdayIncluded = trigger.IsSundayIncluded = trigger.IsFridayIncluded = false;
                    break;
                case DayOfWeek.Sunday:
                    trigger.IsSundayIncluded = true;
                    trigger.IsWednesdayIncluded = trigger.IsTuesdayIncluded = trigger.IsMondayIncluded = trigger.IsThursdayIncluded = trigger.IsSaturdayIncluded = trigger.IsFridayIncluded = false;
                    break;
                case DayOfWeek.Wednesday:
                    trigger.IsWednesdayIncluded = true;
                    trigger.IsSundayIncluded = trigger.IsTuesdayIncluded = trigger.IsMondayIncluded = trigger.IsThursdayIncluded = trigger.IsSaturdayIncluded = trigger.IsFridayIncluded = false;
                    
                    break;
                case DayOfWeek.Thursday:
                    trigger.IsThursdayIncluded = true;
                    trigger.IsSundayIncluded = trigger.IsTuesdayIncluded = trigger.IsMondayIncluded = trigger.IsWednesdayIncluded = trigger.IsSaturdayIncluded = trigger.IsFridayIncluded = false;

                    break;
                case DayOfWeek.Friday:
                    trigger.IsFridayIncluded = true;
                    trigger.IsSundayIncluded = trigger.IsTuesdayIncluded = trigger.IsMondayIncluded = trigger.IsWednesdayIncluded = trigger.IsSaturdayIncluded = trigger.IsThursdayIncluded = false;

                    break;
                case DayOfWeek.Saturday:
                    trigger.IsSaturdayIncluded = true;
                    trigger.IsSundayIncluded = trigger.IsTuesdayIncluded = trigger.IsMondayIncluded = trigger.IsWednesdayIncluded = trigger.IsFridayIncluded = trigger.IsThursdayIncluded = false;

                    break;
                default:
                     // Unreachable for the seven defined DayOfWeek values.
                     throw new ArgumentOutOfRangeException();
            }
            currentSchedule.Triggers.Add(trigger);

            return currentSchedule;
        }
    }
}
