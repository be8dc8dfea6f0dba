/*
 * Runs every multi-database backup task bound to a schedule when one of that schedule's triggers
 * fires. It loads all tasks, keeps those whose schedule id matches and maps the trigger's type to
 * a backup type. It then copies the schedule's differential copy count into backup options and
 * hands the task ids and options to the multi-database task service.
 */
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.TaskScheduler;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models.NewSchedules;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;
using Unity;

namespace MSSqlServerBackup.MultiDatabaseBackup.Impl;

public class MultiDatabaseTaskScheduleAssociationManager : IMultiDatabaseTaskScheduleAssociationManager
{
    private readonly IMultiDbTaskService _multiDbTaskService;
    private readonly IMultiDbTaskReadonlyRepository _readonlyRepo;
    private readonly ISchedulesRepositoryFacade _schedulesFacade;
    private readonly IDbOptionsProvider _dbOptionsProvider;

    /// <summary>
    /// The options provider is resolved from the container registration named
    /// NewEachTimeNoTransaction, and CreateOptions is called once for each repository read.
    /// </summary>
    public MultiDatabaseTaskScheduleAssociationManager(IMultiDbTaskService multiDbTaskService,
        IMultiDbTaskReadonlyRepository readonlyRepo,
        ISchedulesRepositoryFacade schedulesFacade,
        [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider)
    {
        _multiDbTaskService = multiDbTaskService;
        _readonlyRepo = readonlyRepo;
        _schedulesFacade = schedulesFacade;
        _dbOptionsProvider = dbOptionsProvider;
    }

    public async Task RunMultiTasksFroScheduleId(long scheduleId, long triggerId)
    {
        var allTasks = await _readonlyRepo.GetTasks(_dbOptionsProvider.CreateOptions());
        // Filtering happens in memory after every task is loaded; if no task matches, an empty id
        // list is still passed to the backup service.
        var tasksIds = allTasks.Where(m => m.SchedulesId == scheduleId).Select(m => m.Id).ToList();
        // The trigger type is resolved before the schedule is read, so an unmapped trigger throws
        // before anything runs.
        var backupType = GetBackupType(triggerId);
        
        var schedule = _schedulesFacade.GetDbScheduleApiModel(scheduleId);

        // When a differential backup cannot be made, these options ask for a full backup instead.
        DBBackupOptions backupOptions = new DBBackupOptions()
        {
            Type = backupType,
            DifferentialBackupsCount = schedule.AlternatingBackupDifferentialCopies,
            DifferentialBackupNotPossibleAction = DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction.DoFull
        };
        
        await _multiDbTaskService.RunMultiDbBackup(tasksIds, backupOptions);
    }

    private DBBackupOptions.DBBackupType GetBackupType(long triggerId)
    {
        var triggerType = _schedulesFacade.GetTriggerTypeByLocalId(triggerId, _dbOptionsProvider.CreateOptions());
        switch (triggerType)
        {
            case TriggerType.TransactionLog:
                return DBBackupOptions.DBBackupType.TransactionLog;
            case TriggerType.Full:
                return DBBackupOptions.DBBackupType.Full;
            // Incremental triggers map to differential backups.
            case TriggerType.Incremental:
                return DBBackupOptions.DBBackupType.Differential;
            case TriggerType.Alternating:
                return DBBackupOptions.DBBackupType.Alternate;
            default:
                throw new System.ArgumentException(nameof(triggerId));
        }
    }
}
