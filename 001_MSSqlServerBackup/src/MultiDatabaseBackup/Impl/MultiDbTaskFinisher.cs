/*
 * Tracks the individual database backups of one multi-database task run and finishes the run once
 * they are done. Backups are registered as running via InformBackupIsRunning. Each InformFinished
 * call, serialized by the shared semaphore, records the dump file and transaction log inheritance
 * and marks that backup finished. When every expected backup has stopped or the user cancelled,
 * InformMultiTaskFinished stores the final status, notifies the run manager, reports completion
 * with the collected file infos and issues, updates local retention and optionally removes
 * databases reported as gone from the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using Communication.Helper;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.TransactionLogServices;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using System.Collections.Concurrent;
using SynchDb;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;

namespace MSSqlServerBackup.MultiDatabaseBackup.Impl;

public class MultiDbTaskFinisher
{
    private readonly IDatabaseBackupStarter _databaseBackupStarter;
    private readonly NLog.ILogger _logger;
    private readonly IMultiDatabaseBackupRunManager _databaseBackupRunManager;
    private readonly IBackupTasksClient _backupTasksClient;
    public IMultiItemStateMonitor<Guid, long, ITransferInfo> MultipleDatabaseStateMonitor { get; }
    private readonly ITransactionLogInfoProvider _transactionLogInfoProvider;
    /// <summary>
    /// Semaphore supplied by the caller; InformFinished holds it for its whole body, including the
    /// final completion call, so finish reports for the same run are handled one at a time.
    /// </summary>
    private readonly SemaphoreSlim Locker;
    private readonly Guid _multiDbTaskApiId;
    private readonly MultiDbTask _multiDbTask;
    /// <summary>
    /// Maps a backup's remote id to whether it is still running; an entry appears only after
    /// InformBackupIsRunning, and finished backups stay in the map as false so they still count
    /// toward completion.
    /// </summary>
    private readonly Dictionary<long, bool> _backupsRunning = new ();
    /// <summary>
    /// Dump file and transaction log inheritance for each finished backup, sent as a list on
    /// completion.
    /// </summary>
    private readonly ConcurrentBag<BackupFileInfo> _backupFileInfos = new();
    /// <summary>
    /// Backup events reported with finish calls, keyed by remote backup id; only NoLongerOnServer
    /// entries are acted on, and only when the task deletes missing databases.
    /// </summary>
    private readonly ConcurrentBag<KeyValuePair<long, BackupEvent>> _backupTaskEvents = new();
    private readonly IMultiDbTaskRunner _multiDbTaskRunner;
    private readonly IMultiDbTaskOccurrencesRepository _multiDbTaskOccurrencesRepository;
    private readonly IDatabaseBackupRepository _databaseBackupRepository;
    private readonly ILocalBackupService _localBackupService;

    public MultiDbTaskFinisher(IDatabaseBackupStarter databaseBackupStarter,
        NLog.ILogger logger,
        IMultiDatabaseBackupRunManager databaseBackupRunManager,
        IBackupTasksClient backupTasksClient,
        IMultiItemStateMonitor<Guid, long, ITransferInfo> multipleDatabaseStateMonitor,
        ITransactionLogInfoProvider transactionLogInfoProvider,
        SemaphoreSlim locker,
        MultiDbTask multiDbTask,
        Guid multiDbTaskApiId,
        IMultiDbTaskRunner multiDbTaskRunner,
        IMultiDbTaskOccurrencesRepository multiDbTaskOccurrencesRepository,
        IDatabaseBackupRepository databaseBackupRepository,
        ILocalBackupService localBackupService)
    {
        _multiDbTask = multiDbTask;
        _databaseBackupStarter = databaseBackupStarter;
        _logger = logger;
        _databaseBackupRunManager = databaseBackupRunManager;
        _backupTasksClient = backupTasksClient;
        MultipleDatabaseStateMonitor = multipleDatabaseStateMonitor;
        _transactionLogInfoProvider = transactionLogInfoProvider;
        Locker = locker;
        _multiDbTaskApiId = multiDbTaskApiId;
        _multiDbTaskRunner = multiDbTaskRunner;
        _multiDbTaskOccurrencesRepository = multiDbTaskOccurrencesRepository;
        _databaseBackupRepository = databaseBackupRepository;
        _localBackupService = localBackupService;
    }

    /// <summary>
    /// Overwrites any previous value, so registering a finished backup again makes it count as
    /// running again.
    /// </summary>
    public void InformBackupIsRunning(long backupTaskRemoteId)
    {
        _backupsRunning[backupTaskRemoteId] = true;
    }

    /// <summary>
    /// Sends whatever file infos have been collected so far, so it belongs after every backup has
    /// reported; when called from InformFinished it runs while the semaphore is held.
    /// </summary>
    public async Task InformMultiTaskFinished(MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceId, bool isCancelledByUser = false)
    {
        _logger.Info("{message} {taskId}", "All tasks from multi db task have finished", _multiDbTaskApiId);
        
        var status = DecideCompletedStatus(isCancelledByUser);
        
        // The occurrence status is saved locally before the run manager and the remote service are
        // told the run ended.
        await _multiDbTaskOccurrencesRepository.UpdateMultiDbTaskOccurrence(status, multiDbTaskOccurrenceId.MultiDbBackupTaskOccurrenceLocalId);
        _databaseBackupRunManager.InformMultiDbTaskFinished(_multiDbTaskRunner);
        
        PostgresConfigApiModel? postgresConfig = CreatePostgresConfigApiModelIfNeeded();
        // Root issues are built from the state monitor for each backup task's server-side id, plus
        // a task-level warning when the feature limit was hit.
        await _backupTasksClient.CompleteDatabaseBackup(
            multiDbTaskOccurrenceId, 
            status, 
            _backupFileInfos.ToList(),
            postgresConfig: postgresConfig, 
            backupRootIssues: BackupRootIssueFactory.Create(MultipleDatabaseStateMonitor, _multiDbTask.BackupTasks.Select(backupTask =>
                backupTask.BackupInfoIdOnServer).ToList(), DecideTaskLevelIssue()));

        if (!string.IsNullOrEmpty(_multiDbTask.LocalBackupPath))
            await _localBackupService.UpdateLocalBackupRetentionAsync(_multiDbTaskApiId, _multiDbTask.LocalBackupPath, _multiDbTask.Name);

        if (_multiDbTask.DeleteMissingDatabasesFromTask)
        {
            await DeletingMissingDatabasesFromTask();
        }        
    }

    private TaskLevelBackupIssue? DecideTaskLevelIssue()
    {
        // Returns null unless the monitor is the concrete MultiTaskStateMonitor and it recorded a
        // feature-limit exception.
        if (MultipleDatabaseStateMonitor is not MultiTaskStateMonitor<long, ITransferInfo> m ||
            !m.FeatureLimitReachedExceptionOccurred)
        {
            return null;
        }

        return TaskLevelBackupIssue.Warning(IssueReason.UserCanceled);
    }

    private PostgresConfigApiModel? CreatePostgresConfigApiModelIfNeeded()
    {
        PostgresConfigApiModel? postgresConfig = null;
        if (_multiDbTask.PostgresConfig is not null)
        {
            postgresConfig = new PostgresConfigApiModel
            {
                Encoding = _multiDbTask.PostgresConfig.Encoding,
                Format = _multiDbTask.PostgresConfig.Format,
                PostgresBackupScope = _multiDbTask.PostgresConfig.PostgresBackupScope
            };
        }

        return postgresConfig;
    }

    private Status DecideCompletedStatus(bool isCancelledByUser)
    {
        // A user cancel yields a Cancelled status without consulting the monitor; otherwise the
        // monitor's SetStatusFinished supplies the status.
        return isCancelledByUser ? Status.CompletedStatus(Status.StatusOutcome.Cancelled) : MultipleDatabaseStateMonitor.SetStatusFinished();
    }

    private async Task DeletingMissingDatabasesFromTask()
    {
        // ToList snapshots the matching events before the awaits; a remote id reported twice with
        // this event is removed twice.
        foreach (var backupTaskEvent in _backupTaskEvents.Where(x => x.Value == BackupEvent.NoLongerOnServer).ToList())
        {
            // Errors are logged per backup task, so one failed removal does not stop the rest.
            try
            {
                _logger.Info("{message} {backupTaskId}", "Deleting missing databases from task", backupTaskEvent.Key);
                await _backupTasksClient.RemoveBackupTasks(backupTaskEvent.Key, CancellationToken.None);
                _databaseBackupRepository.RemoveDbBackupByRemoteId(backupTaskEvent.Key);
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message} {backupTaskId}", "Error while deleting missing databases from task", backupTaskEvent.Key);
            }
        }
    }

    public async Task InformFinished(MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceId, long remoteBackupId, long dumpFileRemoteId, BackupEvent? backupEvent = null, bool isCancelledByUser = false)
    {
        _logger.Debug("{message} {MultiDbTaskRemoteId} {remoteBackupId}", "Multi db task runner has received information that task run is finished", _multiDbTaskApiId, remoteBackupId);
        
        await Locker.WaitAsync();
        try
        {
            // The event is stored even when the backup is not known as running, so it can still
            // drive deletion of missing databases.
            if (backupEvent != null) _backupTaskEvents.Add(new KeyValuePair<long, BackupEvent>(remoteBackupId,
                backupEvent.Value));

            // Finish reports for unregistered or already finished backups are ignored apart from
            // the event, so a duplicate report neither adds a second file info nor finishes the
            // run again.
            if (_backupsRunning.ContainsKey(remoteBackupId) && _backupsRunning[remoteBackupId])
            {
                // The inheritance info may be null; it is stored as is and logged as an empty
                // string.
                TransactionLogBackupInheritance transactionLogBackupInheritance = _transactionLogInfoProvider.TryGetAndRemove(remoteBackupId);
                _backupFileInfos.Add(new BackupFileInfo(dumpFileRemoteId, transactionLogBackupInheritance));
                LogBackupCompleted(remoteBackupId, transactionLogBackupInheritance);
                
                _databaseBackupStarter.MarkAsFinished(remoteBackupId);
                
                InformBackupIsNotRunning(remoteBackupId);

                // A user cancel finishes the whole run at once, even while other backups are still
                // marked running.
                if (ShouldInformFinished(isCancelledByUser))
                {
                    // isCancelledByUser is forwarded, so a user cancel decides the final status.
                    await InformMultiTaskFinished(multiDbTaskOccurrenceId, isCancelledByUser);
                }
            }
        }
        finally
        {
            Locker.Release();
        }
    }

    /// <summary>
    /// Serializes the three inheritance flags to JSON for the log entry, or logs an empty string
    /// when there is no inheritance info.
    /// </summary>
    private void LogBackupCompleted(long remoteBackupId, TransactionLogBackupInheritance transactionLogBackupInheritance)
    {
        _logger.Info("{message} {taskId} {transactionLogInfo}", "Database backup completed", remoteBackupId, transactionLogBackupInheritance is null ? string.Empty : Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            InheritsFromLastFullBackup = transactionLogBackupInheritance.InheritsFromLastFullBackup,
            InheritsFromDifferentialBackup = transactionLogBackupInheritance.InheritsFromLastDifferentialBackup,
            InheritsFromLastTransactionLogBackup = transactionLogBackupInheritance.InheritsFromLastTransactionLogBackup
        }));
    }

    private void InformBackupIsNotRunning(long remoteBackupId)
    {
        if (_backupsRunning[remoteBackupId] == false)
        {
            _logger.Warn("{message} {multiDbTaskId} {remoteBackupId}", "informing about already finished backup", _multiDbTaskApiId, remoteBackupId);
        }

        _backupsRunning[remoteBackupId] = false;
    }

    private bool ShouldInformFinished(bool isCancelledByUser)
    {
        return HasAllBackupTasksFinished() || isCancelledByUser;
    }

    private bool HasAllBackupTasksFinished()
    {
        // Requires both that no backup is running and that as many backups were registered as the
        // runner has remote ids: with three remote ids and two registered backups both finished,
        // this stays false until the third registers and finishes.
        return _backupsRunning.Values.All(x => !x) && _backupsRunning.Count == _multiDbTaskRunner.BackupTasksRemotesRemoteIds.Count;
    }
}
