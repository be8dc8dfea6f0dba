/*
 * Re-saves every stored file and database schedule by passing its own data back through the
 * schedule service, gated by two flags in the profile configuration. Both schedule lists are read
 * once, before either branch. On the first run each schedule is edited with a request sent, then
 * SchedulePowerSettingMigrated is set. On later runs, while ScheduleIsUpToDate is false, schedules
 * are edited without a request, and that flag is set only if no edit failed.
 */
using CoreStructure;
using CoreStructure.Configuration;
using CoreStructure.HighLevelLogic.Schedules;
using Schedules.Schedules;
using NLog;
using System;
using System.Threading.Tasks;

namespace VersionMigration
{
    public class SchedulePowerSettingsMigration : ISchedulePowerSettingsMigration
    {
        private readonly ILogger         _logger;
        private readonly IScheduleService _scheduleService;
        private readonly ProfileConfiguration _profileConfiguration;

        public SchedulePowerSettingsMigration(ILogger logger, IScheduleService scheduleService, ProfileConfiguration profileConfiguration)
        {
            _logger               = logger;
            _scheduleService      = scheduleService;
            _profileConfiguration = profileConfiguration;
        }

        public async Task MigrateSchedules()
        {
            var fileSchedules = _scheduleService.GetFileSchedules();
            var dbSchedules   = _scheduleService.GetDbSchedules();
            // Nothing catches errors in this branch, so one failed edit stops the loop and leaves
            // SchedulePowerSettingMigrated false. The whole pass then repeats on the next call,
            // including schedules that were already edited.
            if (!_profileConfiguration.SchedulePowerSettingMigrated)
            {
                foreach (var fileSchedule in fileSchedules)
                {
                    await EditFileSchedules(fileSchedule, true);
                }
                foreach (var dbSchedule in dbSchedules)
                {
                    await EditDatabaseSchedules(dbSchedule, true);
                }

                _profileConfiguration.SchedulePowerSettingMigrated = true;
            }
            else if (!_profileConfiguration.ScheduleIsUpToDate)
            {
                // Errors are logged and not rethrown, so the caller carries on. ScheduleIsUpToDate
                // stays false, so the fix is tried again on the next call.
                try
                {
                    await FixSchedulesWhichSynchronizedWithTimeZone(fileSchedules, dbSchedules);
                }
                catch (Exception exc)
                {
                    _logger.Error(exc, "{message}", "FixSchedulesWhichSynchronizedWithTimeZone Erorr");
                }
            }
        }

        private async Task FixSchedulesWhichSynchronizedWithTimeZone(System.Collections.Generic.List<FileScheduleServiceGetModel> fileSchedules,
                                                              System.Collections.Generic.List<DbScheduleServiceGetModel> dbSchedules)
        {
            // Each schedule is tried on its own, so one failure does not skip the rest. For
            // example, with three file schedules where the second throws, the first and third are
            // still edited, but errorExist keeps the flag false.
            bool errorExist = false;
            foreach (var fileSchedule in fileSchedules)
            {
                try
                {
                    await EditFileSchedules(fileSchedule, false);
                }
                catch (Exception exc)
                {
                    errorExist = true;
                    _logger.Error(exc, "{message}", "Error during fix outdated file schedules");
                }
            }
            foreach (var dbSchedule in dbSchedules)
            {
                try
                {
                    await EditDatabaseSchedules(dbSchedule, false);
                }
                catch (Exception exc)
                {
                    errorExist = true;
                    _logger.Error(exc, "{message}", "Error during fix outdated database schedules");
                }
            }
            if(!errorExist)
                _profileConfiguration.ScheduleIsUpToDate = true;
        }

        private async Task EditDatabaseSchedules(DbScheduleServiceGetModel dbSchedule, bool sentRequest)
        {
            // Copies the triggers, copy count, name and type exactly as stored, so the edit writes
            // back the schedule's existing settings.
            var schedule = new DatabaseSchedule
            {
                Id                             = dbSchedule.Id,
                AlternatingBackupDifferentialCopies = dbSchedule.AlternatingBackupDifferentialCopies,
                AlternatingBackupTriggers      = dbSchedule.AlternatingBackupTriggers,
                TransactionalBackupTriggers    = dbSchedule.TransactionalBackupTriggers,
                DifferentialBackupTriggers     = dbSchedule.DifferentialBackupTriggers,
                FullBackupTriggers             = dbSchedule.FullBackupTriggers,
                Name                         = dbSchedule.Name,
                Type                         = dbSchedule.Type
            };
            // The last argument decides whether a request is sent. The false and null arguments
            // are the same in both paths.
            await _scheduleService.EditDbSchedule(schedule, false, dbSchedule.ApiId, null, sentRequest);
        }

        private async Task EditFileSchedules(FileScheduleServiceGetModel fileSchedule, bool sendRequest)
        {
            var schedule = new FileSchedule
            {
                Id       = fileSchedule.Id,
                Triggers = fileSchedule.Triggers,
                Name     = fileSchedule.Name
            };
            // Has the same shape as the database edit, with an extra false before the send flag,
            // which comes last.
            await _scheduleService.EditFileSchedule(schedule, false, fileSchedule.ApiId, null, false, sendRequest);
        }
    }
}
