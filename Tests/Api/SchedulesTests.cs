/*
 * Tests the schedule model without a host. Triggers and their time settings round-trip through the
 * two JSON converters, which write a "type" discriminator and read an unknown type back as null.
 * App triggers are converted to Task Scheduler triggers and back with AppToWinTriggerConverter and
 * WinToAppTriggerConverter, and ScheduleValidator accepts or refuses whole schedules. The
 * time-of-day asserts are built on DateTime.Today, so start boundaries are compared against the
 * current date.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using Schedules.Converters.JsonConverters;
using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;
using Schedules.Schedules;
using Schedules.TimeSettings;
using Schedules.Validation;
using Xunit;
using AppTrigger = Schedules.AppTriggers.Trigger;
using AppDailyTrigger = Schedules.AppTriggers.DailyTrigger;
using AppWeeklyTrigger = Schedules.AppTriggers.WeeklyTrigger;
using AppMonthlyTrigger = Schedules.AppTriggers.MonthlyTrigger;
using AppEventsTrigger = Schedules.AppTriggers.EventsTrigger;

namespace Tests.Api
{
    public class SchedulesTests
    {
        /// <summary>
        /// Both converters go into every serialize and deserialize call: the trigger converter
        /// handles the list items and the time-settings converter handles the nested TimeSettings.
        /// </summary>
        private static readonly JsonConverter[] Converters =
            { new JsonTriggerConverter<AppTrigger>(), new JsonTimeSettingsConverter<BaseTimeOption>() };

        [Fact]
        public void TriggersAndTimeSettings_RoundTripThroughTheJsonConverters()
        {
            var weekly = new AppWeeklyTrigger { WeeksInterval = 2, TimeSettings = new BeginTimeOption { BeginTime = new TimeSpan(8, 30, 0) } };
            // WeekDays and DaysOfMonth arrive already sized on a new trigger, so flags are set by
            // index.
            weekly.WeekDays[0] = weekly.WeekDays[6] = true;
            var monthly = new AppMonthlyTrigger { LastDay = true, TimeSettings = new IntervalActionLimitOption { IntervalActionLimit = 60 } };
            monthly.DaysOfMonth[14] = true;
            var triggers = new List<AppTrigger>
            {
                new AppDailyTrigger { DaysInterval = 3, TimeSettings = new RepeatIntervalOption { BeginTime = new TimeSpan(22, 0, 0), EndTime = new TimeSpan(2, 0, 0), IntervalMinutes = 90 } },
                weekly,
                monthly,
                new AppEventsTrigger { Events = new Schedules.AppTriggers.Events { computerIdle = new Schedules.AppTriggers.ComputerIdle { Enabled = true, IdlenessMinutes = 30 } } },
            };

            var json = JsonConvert.SerializeObject(triggers, Converters);
            // The repeat option is written with the discriminator "repeatInterval", checked
            // against the compact output.
            Assert.Contains("\"type\":\"repeatInterval\"", json);
            // The type names bring back the concrete subclasses in list order, which the IsType
            // asserts below depend on.
            var read = JsonConvert.DeserializeObject<List<AppTrigger>>(json, Converters);

            var daily = Assert.IsType<AppDailyTrigger>(read[0]);
            Assert.Equal(3, daily.DaysInterval);
            var repeat = Assert.IsType<RepeatIntervalOption>(daily.TimeSettings);
            Assert.Equal(new TimeSpan(22, 0, 0), repeat.BeginTime);
            Assert.Equal(new TimeSpan(2, 0, 0), repeat.EndTime);
            Assert.Equal(90, repeat.IntervalMinutes);
            var readWeekly = Assert.IsType<AppWeeklyTrigger>(read[1]);
            // Only indexes 0 and 6 come back set; the other five are false after the round trip.
            Assert.Equal(new[] { true, false, false, false, false, false, true }, readWeekly.WeekDays);
            Assert.Equal(new TimeSpan(8, 30, 0), Assert.IsType<BeginTimeOption>(readWeekly.TimeSettings).BeginTime);
            var readMonthly = Assert.IsType<AppMonthlyTrigger>(read[2]);
            Assert.True(readMonthly.LastDay && readMonthly.DaysOfMonth[14]);
            Assert.Equal(60, Assert.IsType<IntervalActionLimitOption>(readMonthly.TimeSettings).IntervalActionLimit);
            // IdlenessMinutes is unsigned, so the expected value is written as 30u.
            Assert.Equal(30u, Assert.IsType<AppEventsTrigger>(read[3]).Events.computerIdle.IdlenessMinutes);
        }

        [Fact]
        public void UnknownTriggerOrTimeSettingsType_ReadsAsNull()
        {
            // "yearly" and "sometimes" are not discriminators the converters know.
            var read = JsonConvert.DeserializeObject<List<AppTrigger>>(
                "[{\"type\":\"yearly\"},{\"type\":\"daily\",\"daysInterval\":1,\"timeSettings\":{\"type\":\"sometimes\"}}]", Converters);

            // An unknown trigger becomes a null list entry rather than an exception, and an
            // unknown time setting leaves a known trigger with null TimeSettings.
            Assert.Null(read[0]);
            Assert.Null(Assert.IsType<AppDailyTrigger>(read[1]).TimeSettings);
        }

        [Fact]
        public void RepeatWindowOverMidnight_RunsFromTodaysBeginTimeForFourHoursAndReadsBack()
        {
            // Worked numbers: 22:00 to 02:00 the next day is 4 hours, and an IntervalMinutes of
            // 300 is longer than that window, so the interval is expected to equal the 4-hour
            // duration.
            var trigger = new AppDailyTrigger { DaysInterval = 1, TimeSettings = new RepeatIntervalOption { BeginTime = new TimeSpan(22, 0, 0), EndTime = new TimeSpan(2, 0, 0), IntervalMinutes = 300 } };

            var windows = (DailyTrigger)trigger.ConvertToSysSchedule(new AppToWinTriggerConverter());

            // StartBoundary is today's date plus the begin time, even though the window ends on
            // the next day.
            Assert.Equal(DateTime.Today.AddHours(22), windows.StartBoundary);
            Assert.Equal(TimeSpan.FromHours(4), windows.Repetition.Duration);
            Assert.Equal(TimeSpan.FromHours(4), windows.Repetition.Interval);
            var back = Assert.IsType<RepeatIntervalOption>(new WinToAppTriggerConverter().Convert(windows).TimeSettings);
            // The end time comes back as 02:00, which matches 22:00 plus the 4-hour duration.
            Assert.Equal(new TimeSpan(2, 0, 0), back.EndTime);
        }

        [Fact]
        public void WeeklyTrigger_MapsMondayFirstFlagsToTheTaskSchedulersDaysAndBack()
        {
            var trigger = new AppWeeklyTrigger { WeeksInterval = 3, TimeSettings = new BeginTimeOption { BeginTime = new TimeSpan(6, 15, 40) } };
            // Index 0 and index 6 are expected to become Monday and Sunday in the Task Scheduler
            // mask.
            trigger.WeekDays[0] = trigger.WeekDays[6] = true;

            var windows = (WeeklyTrigger)trigger.ConvertToSysSchedule(new AppToWinTriggerConverter());

            Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Sunday, windows.DaysOfWeek);
            Assert.Equal(3, windows.WeeksInterval);
            // The 40 seconds are dropped: 06:15:40 becomes 06:15:00 here and after reading back,
            // so only hours and minutes survive the conversion.
            Assert.Equal(DateTime.Today.Add(new TimeSpan(6, 15, 0)), windows.StartBoundary);
            var back = new WinToAppTriggerConverter().Convert(windows);
            Assert.Equal(trigger.WeekDays, back.WeekDays);
            Assert.Equal(new TimeSpan(6, 15, 0), Assert.IsType<BeginTimeOption>(back.TimeSettings).BeginTime);
        }

        [Fact]
        public void MonthlyTrigger_RunsOnTheFlaggedDayNumbersAndTheLastDayOfEveryMonthAndReadsBack()
        {
            var trigger = new AppMonthlyTrigger { LastDay = true, TimeSettings = new BeginTimeOption { BeginTime = new TimeSpan(23, 0, 0) } };
            // Indexes 0 and 14 stand for day numbers 1 and 15, that is, index plus one.
            trigger.DaysOfMonth[0] = trigger.DaysOfMonth[14] = true;

            var windows = (MonthlyTrigger)trigger.ConvertToSysSchedule(new AppToWinTriggerConverter());

            Assert.Equal(new[] { 1, 15 }, windows.DaysOfMonth);
            Assert.True(windows.RunOnLastDayOfMonth);
            // The app trigger has no month choice, so every month is set.
            Assert.Equal(MonthsOfTheYear.AllMonths, windows.MonthsOfYear);
            var back = new WinToAppTriggerConverter().Convert(windows);
            // Reading back restores the same flags at indexes 0 and 14, and LastDay from
            // RunOnLastDayOfMonth.
            Assert.Equal(trigger.DaysOfMonth, back.DaysOfMonth);
            Assert.True(back.LastDay);
        }

        [Fact]
        public void ScheduleValidator_RefusesShortIntervalsAndPostgresDifferentialsAndThrowsOnLongNames()
        {
            var validator = new ScheduleValidator(new TriggerValidator());
            // The 15-minute and 14-minute pair brackets the shortest interval the validator
            // accepts.
            var everyFifteen = new AppDailyTrigger { DaysInterval = 1, TimeSettings = new IntervalMinutesOption { IntervalMinutes = 15 } };
            var everyFourteen = new AppDailyTrigger { DaysInterval = 1, TimeSettings = new IntervalMinutesOption { IntervalMinutes = 14 } };

            Assert.True(validator.Validate(new FileSchedule { Name = "a", Triggers = { everyFifteen } }));
            Assert.False(validator.Validate(new FileSchedule { Name = "a", Triggers = { everyFourteen } }));
            // An empty name is refused with false rather than an exception.
            Assert.False(validator.Validate(new FileSchedule { Name = "", Triggers = { everyFifteen } }));
            // A 257-character name throws instead of returning false, even with no triggers on the
            // schedule.
            Assert.Throws<ArgumentOutOfRangeException>(() => validator.Validate(new FileSchedule { Name = new string('x', 257) }));

            // Differential triggers on a Postgres schedule are refused.
            var postgres = new DatabaseSchedule { Name = "db", Type = ScheduleType.PostgresSchedule, DifferentialBackupTriggers = { everyFifteen } };
            // FileSchedule is assigned, but the type reads back as DatabaseSchedule, and with that
            // type the same differential trigger is accepted.
            var sqlServer = new DatabaseSchedule { Name = "db", Type = ScheduleType.FileSchedule, DifferentialBackupTriggers = { everyFifteen } };
            Assert.False(validator.Validate(postgres));
            Assert.Equal(ScheduleType.DatabaseSchedule, sqlServer.Type);
            Assert.True(validator.Validate(sqlServer));
        }
    }
}
