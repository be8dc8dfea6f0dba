/*
 * Reassigns tasks whose schedule id matches no existing schedule to the default optimal schedule
 * of their kind. FixTaskSchedules handles database backup tasks first, awaiting each reassignment.
 * It then handles file tasks, keeping only root elements whose TwoWaySync is false. Each pass
 * loads the current schedule list once and the default id once, then checks every task against
 * that list. When no default id exists, no task of that kind is changed.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Schedules;
using System.Linq;
using System.Threading.Tasks;

namespace VersionMigration.Helpers;

public class TaskWithNonExistingScheduleFixer
{
    private readonly ISynchronizationDatabase _synchronizationDatabase;
    private readonly IDbOptionsProvider _optionsProvider;

    private readonly IScheduleService _scheduleService;
    private readonly IScheduleRepository _scheduleRepository;
    private readonly IScheduleHelper _scheduleHelper;

    private readonly IDatabaseBackupRepository _databaseBackupRepository;

    public TaskWithNonExistingScheduleFixer(ISynchronizationDatabase synchronizationDatabase, IDbOptionsProvider optionsProvider, IScheduleService scheduleService, IScheduleRepository scheduleRepository, IDatabaseBackupRepository databaseBackupRepository, IScheduleHelper scheduleHelper)
    {
        _synchronizationDatabase = synchronizationDatabase;
        _optionsProvider = optionsProvider;
        _scheduleService = scheduleService;
        _scheduleRepository = scheduleRepository;
        _databaseBackupRepository = databaseBackupRepository;
        _scheduleHelper = scheduleHelper;
    }

    internal async Task FixTaskSchedules()
    {
        await FixDbTasks();
        FixFileTasks();
    }

    private void FixFileTasks()
    {
        var oldFileTasks = _synchronizationDatabase.GetRootElements(_optionsProvider.CreateOptions()).Where(x => x.TwoWaySync == false);
        // ToList materializes the schedules once, so the All check for each task scans the same
        // in-memory list.
        var fileSchedules = _scheduleService.GetFileSchedules().ToList();
        var defaultScheduleId = _scheduleRepository.GetDefaultScheduleFileOptimalId(_optionsProvider.CreateOptions());

        foreach (var fileTask in oldFileTasks)
        {
            // All over an empty list is true, so when there are no file schedules every filtered
            // task moves to the default.
            if (fileSchedules.All(x => x.Id != fileTask.IdSchedule) && defaultScheduleId is not null)
            {
                _scheduleHelper.SetScheduleForTask(fileTask, defaultScheduleId.Value);
            }
        }
    }

    private async Task FixDbTasks()
    {
        var backupTasks = _databaseBackupRepository.GetAllLocalTasks(_optionsProvider.CreateOptions());
        var dbSchedules = _scheduleService.GetDbSchedules().ToList();
        var defaultScheduleId = _scheduleRepository.GetDefaultScheduleDbOptimalId(_optionsProvider.CreateOptions());

        foreach (var backupTask in backupTasks)
        {
            // For example, with schedules 3 and 7 and a task on schedule 5, All is true and the
            // task moves to the default id.
            if (dbSchedules.All(x => x.Id != backupTask.ScheduleId) && defaultScheduleId != null)
            {
                await _scheduleHelper.SetScheduleForBackupTask(backupTask.BackupInfoIdOnServer, backupTask.Id,
                    defaultScheduleId.Value);
            }
        }
    }
}
