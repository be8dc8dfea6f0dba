/*
 * Builds the preset schedules for database backups: an optimal one on weekdays, an often one that
 * repeats within each day, and a weekly one on the current weekday. Each preset is named from
 * Resource and tagged with the ScheduleType the caller passes. When that type is the matching
 * Postgres preset, the single trigger's backup type is set to Full; otherwise the trigger keeps
 * its own backup options. Start times are read from the local clock at the moment of the call, so
 * two calls can produce different schedules. Clone overrides the base copy so copies stay
 * DefaultDbSchedule.
 */
using System;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using Helpers;
using Schedules.Helpers;
using Languages;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class DefaultDbSchedule : Schedule
    {
        /// <summary>
        /// Copies Id, Name and Type, then clones each trigger into a fresh collection, so editing
        /// the copy's triggers leaves this schedule untouched. IsAdvancedSchedule is not copied;
        /// the copy keeps the true set by the base constructor.
        /// </summary>
        public override object Clone()
        {
            var ret = new DefaultDbSchedule {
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

        public override Schedule GetDefaultOptimalSchedule(ScheduleType scheduleType)
        {
            // Type comes from the argument, which lets the same method produce both the generic
            // and the Postgres optimal presets.
            var currentSchedule = new DefaultDbSchedule {Type = scheduleType, Name = Resource.Optimal};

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
            // Starts at the current local time of day, seconds included; a call at 14:05:30 gives
            // a BeginTime of 14:05:30 on each included weekday.
            trigger.BeginTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            var wt = trigger;

            // Only the Postgres optimal preset forces a Full backup; any other type leaves the
            // trigger's backup type as the trigger set it.
            if (scheduleType == ScheduleType.PostgresOptimalBackupDefault) {
                wt.DBBackupOptions.Type = DBBackupOptions.DBBackupType.Full;
            }

            currentSchedule.Triggers.Add(wt);

            return currentSchedule;
        }

        public override Schedule GetDefaultOftenSchedule(ScheduleType scheduleType)
        {
            var currentSchedule = new DefaultDbSchedule {Type = scheduleType, Name = Resource.Often};

            // DaysInterval 1 makes the trigger run every day.
            var trigger = new DailyTrigger();
            trigger.DaysInterval = 1;
            // The hour is fixed at 8 while minute and second come from the clock, so a call at
            // 14:05:30 starts the trigger at 08:05:30.
            trigger.BeginTime = new TimeSpan(08, DateTime.Now.Minute, DateTime.Now.Second);

            if (scheduleType == ScheduleType.PostgresOftenBackupDefault) {
                trigger.DBBackupOptions.Type = DBBackupOptions.DBBackupType.Full;
            }

            // A one-hour repeat span and a ten-hour duration replace the RepeatInterval
            // constructor defaults of one hour and 23:59. Enabled is not set here.
            var ri = new RepeatInterval(){RepeatSpan = TimeSpan.FromHours(1), DurationSpan = new TimeSpan(10, 00, 0)};
            trigger.RepeatInterval = ri;

            currentSchedule.Triggers.Add(trigger);

            return currentSchedule;
        }

        public override Schedule GetDefaultWeeklySchedule(ScheduleType scheduleType)
        {
            var currentSchedule = new DefaultDbSchedule {Type = scheduleType, Name = Resource.WeeklySchedule};

            var trigger = new WeeklyTrigger();
            trigger.BeginTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            if (scheduleType == ScheduleType.PostgresWeeklyBackupDefault)
            {
                trigger.DBBackupOptions.Type = DBBackupOptions.DBBackupType.Full;
            }

            // Includes only today's weekday, so the schedule covers one day a week, the day it was
            // created. Each case also sets the other six days to false explicitly.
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
                     // DayOfWeek defines only the seven days handled above, so this branch is
                     // reached only for a value outside the enum.
                     throw new ArgumentOutOfRangeException();
            }
            currentSchedule.Triggers.Add(trigger);

            return currentSchedule;
        }
    }
}
