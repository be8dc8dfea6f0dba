/*
 * Checks ScheduleConverter, built over FromIbardToAppTriggersConverter, turning an old Schedule
 * into the newer file and database schedule forms. WithRepeat gives each old trigger an 8:00 begin
 * time, a repeat interval and empty database backup options, so the cases differ only in repeat
 * settings or backup type.
 */
using System;
using System.Linq;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using Schedules.TimeSettings;
using Xunit;

namespace Tests.Core
{
    public class ScheduleConversionTests
    {
        private static readonly ScheduleConverter Converter = new ScheduleConverter(new FromIbardToAppTriggersConverter());

        /// <summary>
        /// Returns the trigger it was given so it can be added inline; DBBackupOptions is set here
        /// so the database case can change its Type afterward.
        /// </summary>
        private static T WithRepeat<T>(T trigger, bool enabled, TimeSpan repeat, TimeSpan duration) where T : ScheduleTrigger
        {
            trigger.BeginTime = new TimeSpan(8, 0, 0);
            trigger.RepeatInterval = new RepeatInterval { Enabled = enabled, RepeatSpan = repeat, DurationSpan = duration };
            trigger.DBBackupOptions = new DBBackupOptions();
            return trigger;
        }

        [Fact]
        public void OldTriggers_BecomeBeginTimeIntervalOrRepeatWindowSettings()
        {
            var schedule = new Schedule { Id = 3, Name = "work hours" };
            // Repeat disabled: only the begin time counts, so this becomes a BeginTimeOption at
            // 8:00.
            schedule.Triggers.Add(WithRepeat(new DailyTrigger { DaysInterval = 2 }, false, TimeSpan.FromHours(1), TimeSpan.Zero));
            // Repeat enabled with a zero duration becomes an IntervalMinutesOption of 45 with no
            // end time.
            schedule.Triggers.Add(WithRepeat(new WeeklyTrigger(), true, TimeSpan.FromMinutes(45), TimeSpan.Zero));
            // Repeat enabled with a duration becomes a window: 8:00 plus 10 hours gives an EndTime
            // of 18:00, repeating every 30 minutes.
            schedule.Triggers.Add(WithRepeat(new DailyTrigger { DaysInterval = 1 }, true, TimeSpan.FromMinutes(30), TimeSpan.FromHours(10)));

            var converted = Converter.ConvertToFileSchedule(schedule);

            Assert.Equal("work hours", converted.Name);
            // The converted triggers keep the input order, so settings[0] to settings[2] match the
            // three triggers above.
            var settings = converted.Triggers.Cast<Schedules.AppTriggers.TriggerWithTimeSettings>().Select(t => t.TimeSettings).ToList();
            Assert.Equal(new TimeSpan(8, 0, 0), Assert.IsType<BeginTimeOption>(settings[0]).BeginTime);
            Assert.Equal(45, Assert.IsType<IntervalMinutesOption>(settings[1]).IntervalMinutes);
            var window = Assert.IsType<RepeatIntervalOption>(settings[2]);
            Assert.Equal(new TimeSpan(18, 0, 0), window.EndTime);
            Assert.Equal(30, window.IntervalMinutes);
        }

        [Fact]
        public void DatabaseTriggers_AreSortedByBackupType_AndPostgresDefaultsBecomePostgresSchedules()
        {
            var schedule = new Schedule { Name = "pg", Type = ScheduleType.PostgresWeeklyBackupDefault };
            // One trigger per backup type; Full and Differential each fill their own list, and
            // Deactivate is expected to land in none.
            foreach (var type in new[] { DBBackupOptions.DBBackupType.Full, DBBackupOptions.DBBackupType.Differential, DBBackupOptions.DBBackupType.Deactivate })
            {
                var trigger = WithRepeat(new DailyTrigger(), false, TimeSpan.Zero, TimeSpan.Zero);
                trigger.DBBackupOptions.Type = type;
                schedule.Triggers.Add(trigger);
            }

            var converted = Converter.ConvertToDatabaseSchedule(schedule);

            // The old PostgresWeeklyBackupDefault type becomes PostgresSchedule.
            Assert.Equal(Schedules.Enums.ScheduleType.PostgresSchedule, converted.Type);
            Assert.Single(converted.FullBackupTriggers);
            Assert.Single(converted.DifferentialBackupTriggers);
            Assert.Empty(converted.AlternatingBackupTriggers);
            Assert.Empty(converted.TransactionalBackupTriggers);
        }
    }
}
