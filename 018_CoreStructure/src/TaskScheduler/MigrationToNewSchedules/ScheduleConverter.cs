/*
 * Builds new-model file and database schedules from a legacy Schedule, copying id, name and the
 * advanced flag and converting each trigger through the injected converter. File schedules keep
 * every trigger in one list, while database schedules sort triggers into lists by backup type.
 * Three Postgres default types become PostgresSchedule; all others become DatabaseSchedule.
 */
using Schedules.AppTriggers;
using System;
using CoreStructure.TaskScheduler.Enums;

namespace CoreStructure.TaskScheduler.MigrationToNewSchedules
{
    public class ScheduleConverter
    {
        public ScheduleConverter(IFromIbardToAppTriggersConverter fromIbardToAppTriggersConverter)
        {
            _fromIbardToAppTriggersConverter = fromIbardToAppTriggersConverter;
        }

        private readonly IFromIbardToAppTriggersConverter _fromIbardToAppTriggersConverter;

        public Schedules.Schedules.FileSchedule ConvertToFileSchedule(Schedule schedule)
        {
            var newSchedule = new Schedules.Schedules.FileSchedule()
            {
                Id = schedule.Id,
                Name = schedule.Name,
                IsAdvancedSchedule = schedule.IsAdvancedSchedule
            };

            // Triggers are converted in order. A MonthlyDaysOfWeekTrigger throws
            // NotSupportedException from its Convert, which aborts the whole conversion.
            foreach (var trigger in schedule.Triggers)
            {
                newSchedule.Triggers.Add(trigger.Convert(_fromIbardToAppTriggersConverter));
            }

            return newSchedule;
        }

        public Schedules.Schedules.DatabaseSchedule ConvertToDatabaseSchedule(Schedule schedule)
        {
            // AlternatingBackupDifferentialCopies is always set to 1, and Type starts as
            // DatabaseSchedule before being overridden below for the Postgres defaults.
            var postgressSchedule = new Schedules.Schedules.DatabaseSchedule()
            {
                Id = schedule.Id,
                Name = schedule.Name,
                AlternatingBackupDifferentialCopies = 1,
                Type = Schedules.Enums.ScheduleType.DatabaseSchedule,
                IsAdvancedSchedule = schedule.IsAdvancedSchedule
            };

            // Only these three legacy types map to PostgresSchedule; every other type keeps
            // DatabaseSchedule.
            if (schedule.Type == ScheduleType.PostgresOftenBackupDefault ||
                schedule.Type == ScheduleType.PostgresWeeklyBackupDefault ||
                schedule.Type == ScheduleType.PostgresOptimalBackupDefault)
            {
                postgressSchedule.Type = Schedules.Enums.ScheduleType.PostgresSchedule;
            }

            foreach (var trigger in schedule.Triggers)
            {
                // Each trigger goes to the list named by its backup type, and ControlRun_DoNotUse
                // and Deactivate triggers are dropped. DBBackupOptions must be non-null here
                // because its Type is read directly.
                switch (trigger.DBBackupOptions.Type)
                {
                    case DBBackupOptions.DBBackupType.Full:
                        postgressSchedule.FullBackupTriggers.Add(trigger.Convert(_fromIbardToAppTriggersConverter));
                        break;
                    case DBBackupOptions.DBBackupType.Alternate:
                        postgressSchedule.AlternatingBackupTriggers.Add(trigger.Convert(_fromIbardToAppTriggersConverter));
                        break;
                    case DBBackupOptions.DBBackupType.Differential:
                        postgressSchedule.DifferentialBackupTriggers.Add(
                            trigger.Convert(_fromIbardToAppTriggersConverter));
                        break;
                    case DBBackupOptions.DBBackupType.TransactionLog:
                        postgressSchedule.TransactionalBackupTriggers.Add(
                            trigger.Convert(_fromIbardToAppTriggersConverter));
                        break;
                    case DBBackupOptions.DBBackupType.ControlRun_DoNotUse:
                    case DBBackupOptions.DBBackupType.Deactivate:
                        break;
                }
            }

            return postgressSchedule;
        }
    }
}
