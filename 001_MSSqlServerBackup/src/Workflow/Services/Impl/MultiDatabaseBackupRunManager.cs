/*
 * Coordinates multi-database backup task runners: it creates them, starts them, forwards control
 * actions to them and removes them from the registry. Each runner it builds is passed to the
 * IMultiDbRunnerProvider registry. All later calls find the runner again there by the multi-db
 * task's local id, so for a given task CreateNewMultiDbTaskRunner has to come before
 * StartMultiTask or TaskControlAction. The manager passes itself into each runner it creates,
 * together with the shared services it was constructed with.
 */
using CoreStructure;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiTaskTransferInformation.Interface;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.TransactionLogServices;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    using Communication.BackupTasks;
    using CoreStructure.TaskScheduler;
    using Helpers;
    using NLog;
    using SynchDb.DomainReposities.BackupOccurences;
    using SynchDb.DomainReposities.DatabaseBackup;
    using SynchDb.Models;
    using WebSocketCommunication.Dispatchers;

    public class MultiDatabaseBackupRunManager : IMultiDatabaseBackupRunManager
    {
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ILogger _logger;
        private readonly IDatabaseBackupStarter _databaseBackupStarter;
        private readonly IMultiDbRunnerProvider _multiTaskProvider;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly INonBlockindMessageDispatcher dispatcher;
        /// <summary>
        /// Two repositories of the same interface are injected separately, and each new runner
        /// receives both in their own constructor positions.
        /// </summary>
        private readonly IMultiDbTaskOccurrencesRepository _dbTaskOccurrencesRepository;
        private readonly IMultiDbTaskOccurrencesRepository _multiDbTaskOccurrencesRepository;
        private readonly IWorkflowCancellationCreateCancel _workflowCancellation;
        private readonly ITaskNameGenerator _taskNameGenerator;
        private readonly ITransactionLogInfoProvider _transactionLogInfoProvider;
        private readonly IDatabaseBackupRepository _databaseBackupRepository;
        private readonly ILocalBackupService _localBackupService;

        public MultiDatabaseBackupRunManager(
            IDatabaseBackupStarter databaseBackupStarter,
            ILogger logger,
            ILoggedUserContext loggedUserContext,
            IMultiDbRunnerProvider multiTaskProvider,
            IBackupTasksClient backupTasksClient,
            IMultiDbTaskOccurrencesRepository dbTaskOccurrencesRepository,
            IDatabaseBackupRepository databaseBackupRepository,
            IWorkflowCancellationCreateCancel workflowCancellation,
            ITaskNameGenerator taskNameGenerator,
            ITransactionLogInfoProvider transactionLogInfoProvider,
            IMultiDbTaskOccurrencesRepository multiDbTaskOccurrencesRepository,
            ILocalBackupService localBackupService
            )
        {
            _loggedUserContext = loggedUserContext;
            _multiTaskProvider = multiTaskProvider;
            _backupTasksClient = backupTasksClient;
            _databaseBackupStarter = databaseBackupStarter;
            _logger = logger;
            _dbTaskOccurrencesRepository = dbTaskOccurrencesRepository;
            _databaseBackupRepository = databaseBackupRepository;
            _workflowCancellation = workflowCancellation;
            _taskNameGenerator = taskNameGenerator;
            _transactionLogInfoProvider = transactionLogInfoProvider;
            _multiDbTaskOccurrencesRepository = multiDbTaskOccurrencesRepository;
            _localBackupService = localBackupService;
        }

        /// <summary>
        /// Inactive tasks are refused before any lookup. With MultiDbRunnerProvider, an
        /// unregistered id throws MultiDatabaseRunnerNotFoundByMultiDatabaseTaskLocalIdException.
        /// The returned task is the runner's Start task and is not awaited here, so failures inside
        /// it reach whoever awaits it.
        /// </summary>
        public Task StartMultiTask(MultiDbTask multiDbTask, StartBackupTaskInfo startInfo,
            DBBackupOptions options, IDbAccessOptions dbAccessOptions,
            IMultiItemStateMonitor<Guid, long, ITransferInfo> stateMonitor)
        {
            _logger.Debug("{message} {taskId}", "starting multi db task", multiDbTask.Id);
            if (!multiDbTask.Active)
                throw new CannotRunInactiveTaskException(multiDbTask.Id);
            IMultiDbTaskRunner multiDbRunner = _multiTaskProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(multiDbTask.Id);
            return multiDbRunner.Start(options, startInfo, dbAccessOptions);
        }

        /// <summary>
        /// The runner gets its logger from the logged-user context rather than the injected
        /// _logger, and it is then handed to the provider's Register. With MultiDbRunnerProvider,
        /// Register throws if the task's local id or any of its backup remote ids is already
        /// registered.
        /// </summary>
        public IMultiDbTaskRunner CreateNewMultiDbTaskRunner(MultiDbTask multiDbTask, IMultiItemStateMonitor<Guid, long, ITransferInfo> stateMonitor)
            => new MultiDbTaskRunner(multiDbTask, _databaseBackupStarter, _loggedUserContext.GetLogger(),
                    this, _backupTasksClient,
                    stateMonitor, _dbTaskOccurrencesRepository, _databaseBackupRepository, _loggedUserContext,
                    _workflowCancellation, _taskNameGenerator, _transactionLogInfoProvider, _multiDbTaskOccurrencesRepository, _localBackupService)
                .TransModify(x => _multiTaskProvider.Register(x));

        /// <summary>
        /// An unknown id fails in the lookup, before any runner receives the action.
        /// </summary>
        public void TaskControlAction(long multiTaskLocalId, TaskControlAction action)
        {
            IMultiDbTaskRunner runner = _multiTaskProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(multiTaskLocalId);
            runner.BackupTaskControlAction(action);
        }

        /// <summary>
        /// Removes this exact runner instance without a lookup, so it works even if the local id
        /// entry is already gone.
        /// </summary>
        public void InformMultiDbTaskFinished(IMultiDbTaskRunner multiDbTaskRunner)
            => _multiTaskProvider.Unregister(multiDbTaskRunner);

        /// <summary>
        /// The runner is looked up first, so with MultiDbRunnerProvider a call made after the
        /// runner was already unregistered throws instead of only logging warnings.
        /// </summary>
        public void InformMultiDbTaskFinished(MultiDbTask multiDbTask)
        {
            IMultiDbTaskRunner multiDbTaskRunner = _multiTaskProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(multiDbTask.Id);
            _multiTaskProvider.Unregister(multiDbTaskRunner);
        }
    }
}
