/*
 * Runs one multi-database backup task. It resolves the occurrence identity, validates the run, and
 * creates one process name and cancellation token set per database. It then starts each database
 * backup through the backup starter and relays pause/resume/cancel actions and finish
 * notifications. Start must run first: it sets MultiDbTaskOccurrenceId, which control actions and
 * InformFinished pass on. Locker is shared with the MultiDbTaskFinisher built in the constructor,
 * so control actions and any finisher code that takes the same semaphore run one at a time.
 */
using static ApiControllers.Status;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.TaskScheduler;
using Helpers;
using MSSqlServerBackup.MultiDatabaseBackup.Exceptions;
using MSSqlServerBackup.MultiDatabaseBackup.Impl;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.TransactionLogServices;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RsyncCommunication; 
using SynchDb;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models; 
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow
{
    public class MultiDbTaskRunner: IMultiDbTaskRunner
    {
        private readonly MultiDbTask _task;
        private readonly IDatabaseBackupStarter _databaseBackupStarter;
        private readonly ILogger _logger;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly IMultiDbTaskOccurrencesRepository _dbTaskOccurrencesRepository;
        private readonly IDatabaseBackupRepository _databaseBackupRepository;
        private readonly ILoggedUserContext _context;
        private readonly IWorkflowCancellationCreateCancel _workflowCancellation;
        private readonly ITaskNameGenerator _taskNameGenerator;
        /// <summary>
        /// Stays null until BackupDatabase fetches it. BackupTaskControlAction checks for null,
        /// while InformFinished and the failure path in Start pass it on as it is.
        /// </summary>
        private MultiDbTaskOccurrenceIdentity MultiDbTaskOccurrenceId;
        private readonly MultiDbTaskFinisher _multiDbTaskFinisher;
        /// <summary>
        /// Used only to fetch the occurrence identity; the finisher is given
        /// _dbTaskOccurrencesRepository instead.
        /// </summary>
        private IMultiDbTaskOccurrencesRepository _multiDbTaskOccurrencesRepository;

        public IMultiItemStateMonitor<Guid, long, ITransferInfo> MultipleDatabaseStateMonitor { get; }

        /// <summary>
        /// Server-side ids (BackupInfoIdOnServer) of the task's database backups. They are copied
        /// once in the constructor, and this order sets the order in which the databases are
        /// started.
        /// </summary>
        public IList<long> BackupTasksRemotesRemoteIds { get; }

        public Guid MultiDbTaskApiId { get; }
        public long MultiDbTaskLocalId { get; }

        /// <summary>
        /// True only after the most recent control action was Pause.
        /// </summary>
        public bool IsSuspended { get; set; }
        
        /// <summary>
        /// Single-slot semaphore also handed to the finisher; BackupTaskControlAction holds it for
        /// the whole of an action.
        /// </summary>
        private readonly SemaphoreSlim Locker = new SemaphoreSlim(1);
 
        public MultiDbTaskRunner(
            MultiDbTask multiDbTask,
            IDatabaseBackupStarter databaseBackupStarter,
            ILogger logger, IMultiDatabaseBackupRunManager databaseBackupRunManager,
            IBackupTasksClient backupTasksClient,
            IMultiItemStateMonitor<Guid, long, ITransferInfo> stateMonitor,
            IMultiDbTaskOccurrencesRepository dbTaskOccurrencesRepository,
            IDatabaseBackupRepository databaseBackupRepository, ILoggedUserContext context, 
            IWorkflowCancellationCreateCancel workflowCancellation, ITaskNameGenerator taskNameGenerator,
            ITransactionLogInfoProvider transactionLogInfoProvider,
            IMultiDbTaskOccurrencesRepository multiDbTaskOccurrencesRepository,
            ILocalBackupService localBackupService)
        {
            _task = multiDbTask;
            MultiDbTaskLocalId = multiDbTask.Id;
            MultiDbTaskApiId = multiDbTask.ApiID;
            
            _databaseBackupStarter = databaseBackupStarter;
            _logger = logger;
            // ToList takes a snapshot, so later changes to multiDbTask.BackupTasks do not change
            // the set of databases this runner handles.
            BackupTasksRemotesRemoteIds = multiDbTask.BackupTasks.Select(x => x.BackupInfoIdOnServer).ToList();
            _backupTasksClient = backupTasksClient;
            MultipleDatabaseStateMonitor = stateMonitor;
            _dbTaskOccurrencesRepository = dbTaskOccurrencesRepository;
            _databaseBackupRepository = databaseBackupRepository;
            _context = context;
            _workflowCancellation = workflowCancellation;
            _taskNameGenerator = taskNameGenerator;
            _multiDbTaskOccurrencesRepository = multiDbTaskOccurrencesRepository;
            
            IsSuspended = false;
            
            // The finisher gets this runner, the shared Locker and the task ids, and does the
            // end-of-run reporting that Start and InformFinished delegate to it.
            _multiDbTaskFinisher = new MultiDbTaskFinisher(
                _databaseBackupStarter,
                _logger,
                databaseBackupRunManager,
                _backupTasksClient,
                MultipleDatabaseStateMonitor,
                transactionLogInfoProvider,
                Locker,
                _task,
                MultiDbTaskApiId,
                this,
                _dbTaskOccurrencesRepository,
                _databaseBackupRepository,
                localBackupService
            );
        }

        /// <summary>
        /// A user cancellation is only logged. An empty backup scope is rethrown to the caller. Any
        /// other failure is reported to the finisher as unsuccessful and then logged; the
        /// occurrence id it gets is null if the lookup itself failed.
        /// </summary>
        public async Task Start(DBBackupOptions options, StartBackupTaskInfo taskOccurrenceData, IDbAccessOptions dbAccessOptions)
        {
            _logger.Info("{message} {multiDbTaskRemoteId}", "Started multi db task", MultiDbTaskApiId);
            
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            try
            {
                await BackupDatabase(options, taskOccurrenceData, dbAccessOptions);
            }
            catch (UploadCancelledByUserException ex)
            {
                _logger.Error(ex);
            }
            catch (EmptyBackupScopeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The finisher is told before logging, passing false as the second argument.
                await _multiDbTaskFinisher.InformMultiTaskFinished(MultiDbTaskOccurrenceId, false);
                _logger.Error(ex);
            }
        }

        // Splittted from Start() for unit testing purpose
        private async Task BackupDatabase(DBBackupOptions options, StartBackupTaskInfo taskOccurrenceData, IDbAccessOptions dbAccessOptions)
        {
            // The occurrence is resolved before validation, so failures from this point on report
            // a real occurrence id.
            MultiDbTaskOccurrenceId = await _multiDbTaskOccurrencesRepository.GetMultiDbTaskOccurrence(_task, taskOccurrenceData.BackupId, dbAccessOptions);
            
            // Returns quietly when another backup of one of these databases is already running. An
            // empty backup id or an empty scope throws instead.
            if (await IsBackupDataInvalid(taskOccurrenceData))
            {
                return;
            }
            
            _logger.Info("{message} {multiDbTaskApiId} {multiDbTaskOccurrenceApiId} {databasesCount}", 
                "Starting backups of individual databases",
                MultiDbTaskOccurrenceId.BackupTaskGuid,
                MultiDbTaskOccurrenceId.MultiDbBackupTaskOccurrenceApiId,
                BackupTasksRemotesRemoteIds.Count());
            
            // All process names and token sets are created before any backup starts.
            // Dictionary.Add throws ArgumentException if the same remote id appears twice.
            Dictionary<long, string> namesDictionary = GenerateBackupProcessKeysAndCancellationTokens();
            var additionalBackupData = AdditionalBackupDataFactory.PopulateAdditionalBackupData(_task, taskOccurrenceData.BackupDate);
            
            // Cancellation is checked before each database. Once it is requested, the remaining
            // databases are not started, and Start catches the exception and only logs it.
            foreach (long backupTaskRemoteId in BackupTasksRemotesRemoteIds)
            {
                if (_context.UserAuthToken.Token.IsCancellationRequested)
                {
                    throw new UploadCancelledByUserException();
                }
                // The database is registered as running with the cancellation workflow and the
                // finisher before its backup is started.
                InformBackupIsRunning(backupTaskRemoteId);
                _logger.Info("{message} {multiDbTaskApiId} {backupTaskRemoteId}", "Starting backup of database",
                    MultiDbTaskApiId, backupTaskRemoteId);

                _databaseBackupStarter.BackupDatabase(
                    additionalBackupData, 
                    backupTaskRemoteId,
                    taskOccurrenceData.Target.FileId,
                    MultiDbTaskOccurrenceId,
                    options,
                    namesDictionary[backupTaskRemoteId]
                );
            }
  
            _logger.Trace("{message} {multiDbTaskRemoteId}",
                "Starting procedure of multi db task run has finished", MultiDbTaskApiId);
        }

        private async Task<bool> IsBackupDataInvalid(StartBackupTaskInfo taskOccurrenceData)
        {
            // A plain Exception, so Start's general catch reports the run to the finisher as
            // failed.
            if (taskOccurrenceData.BackupId == Guid.Empty)
            {
                throw new Exception("empty backup id");
            }
            
            // The busy check comes first; with an empty id list it finds nothing, and the
            // empty-scope check then throws.
            if (await IsAnyBackupTaskBeingPerformed())
            {
                return true;
            }
            
            if (!BackupTasksRemotesRemoteIds.Any())
            {
                ThrowEmptyBackupScopeError(taskOccurrenceData.BackupId);
            }
            
            return false;
        }

        private void ThrowEmptyBackupScopeError(Guid backupId)
        {
            _logger.Error("{message} {multiDbTaskApiId} {multiDbTaskLocalId} {backupId}", 
                "Multi db task has empty backup scope — no databases to back up",
                MultiDbTaskApiId, MultiDbTaskLocalId, backupId);
            
            // The state monitor is notified of the validation failure before the exception leaves
            // Start.
            MultipleDatabaseStateMonitor.StateChanged(new BackupScopeValidationFailed(MultipleDatabaseStateMonitor.MultiTaskActionsItemId));
            throw new EmptyBackupScopeException();
        }

        private async Task<bool> IsAnyBackupTaskBeingPerformed()
        {
            // Ids are checked in ascending order and the search stops at the first busy one. For
            // ids {7, 3} with both busy, only 3 is logged.
            foreach (long backupTaskRemoteId in BackupTasksRemotesRemoteIds.OrderBy(x => x))
            {
                if (await _databaseBackupStarter.IsDatabaseBackupPerformed(backupTaskRemoteId))
                {
                    _logger.Warn("{message} {multiDbTaskRemoteId} {backupTaskRemoteId}",
                        "Could not start MultiDbTask - backup of single database currently in progress",
                        MultiDbTaskApiId, backupTaskRemoteId);
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// For each id: build its process name, register the user's auth token (repeated on every
        /// iteration), and create cancellation tokens keyed by that name. The result maps remote id
        /// to process name.
        /// </summary>
        private Dictionary<long, string> GenerateBackupProcessKeysAndCancellationTokens()
        {
            Dictionary<long, string> backupProcessKeys = new Dictionary<long, string>();
            foreach (long backupTaskId in BackupTasksRemotesRemoteIds)
            {
                string processName = _taskNameGenerator.GetDatabaseBackupProcessName(backupTaskId);
                _workflowCancellation.AddUserAuthToken(_context.UserAuthToken);
                _workflowCancellation.CreateTokensForKey(processName);
                backupProcessKeys.Add(backupTaskId, processName);
            }

            return backupProcessKeys;
        }

        private void InformBackupIsRunning(long backupTaskRemoteId)
        {
            // Registers the process name as a running backup with the cancellation workflow, then
            // informs the finisher.
            _workflowCancellation.AddRunningBackupTask(_taskNameGenerator.GetDatabaseBackupProcessName(backupTaskRemoteId));
            _multiDbTaskFinisher.InformBackupIsRunning(backupTaskRemoteId);
        }

        /// <summary>
        /// Blocks synchronously on Locker. It applies the action first to the multi-db task key,
        /// then to each database's process key, and finally reports the state. For example, Pause
        /// sets IsSuspended to true and sends Suspended; Resume sends Active.
        /// </summary>
        public void BackupTaskControlAction(TaskControlAction action)
        {
            _logger.Info("{message} {MultiDbTaskRemoteId}", $"{action} multi db task run", MultiDbTaskApiId);
            Locker.Wait();
            try
            {
                InvokeMultiDbTaskAction(action);
                InvokeAllBackupTasksAction(action);
                // Any action other than Pause, including cancel, leaves IsSuspended false and
                // reports Active to the server.
                IsSuspended = action == TaskControlAction.Pause;
                // Null when no occurrence has been fetched yet, for example before Start; the
                // action is still applied, but no state is sent to the server.
                if (MultiDbTaskOccurrenceId != null)
                {
                    _backupTasksClient.SetBackupState(MultiDbTaskOccurrenceId.MultiDbBackupTaskOccurrenceApiId,
                        IsSuspended ? StatusType.Suspended : StatusType.Active);
                }
                else
                {
                    _logger.Warn("{message} {multiDbTaskApiId}", "MultiDbTaskOccurrenceId is null", MultiDbTaskApiId);
                }
            }
            finally
            {
                Locker.Release();
            }
        }

        private void InvokeMultiDbTaskAction(TaskControlAction action)
        {
            // The multi-db task is keyed by its local id as a string, while each database is keyed
            // by its generated process name.
            _workflowCancellation.BackupTaskAction(action, MultiDbTaskLocalId.ToString());
        }

        private void InvokeAllBackupTasksAction(TaskControlAction action)
        {
            // Uses the same generator as GenerateBackupProcessKeysAndCancellationTokens, so each
            // name matches the key its tokens were created under.
            foreach (long backupRemoteId in BackupTasksRemotesRemoteIds)
            {
                _logger.Info("{message} {backupRemoteId}", $"{action} database backup", backupRemoteId);
                string processName = _taskNameGenerator.GetDatabaseBackupProcessName(backupRemoteId);
                _workflowCancellation.BackupTaskAction(action, processName);
            }
        }

        /// <summary>
        /// Forwards a database's finish to the finisher together with this run's occurrence id,
        /// which is null if Start has not fetched it.
        /// </summary>
        public async Task InformFinished(long remoteBackupId, long dumpFileRemoteId,
            BackupEvent? backupEvent = null, bool isCancelledByUser = false)
        {
           await  _multiDbTaskFinisher.InformFinished(MultiDbTaskOccurrenceId, remoteBackupId, dumpFileRemoteId, backupEvent, isCancelledByUser);
        }
    }
}
