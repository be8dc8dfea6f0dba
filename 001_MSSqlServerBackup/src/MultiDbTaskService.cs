/*
 * Coordinates multi-database backup tasks between the backend client, the local database and the
 * backup runner. Create, update, scope, retention, SSL, schedule and local-path changes go to the
 * backend first and are then persisted locally. When the second step fails, the code compensates
 * (removing the remote task, moving files back) or logs the divergence. Runs go through
 * RunMultiDbBackup: it drops tasks already running or waiting and tells the backend the backups
 * start. It then removes tasks the backend no longer knows and starts one run per remaining task.
 * A service-level reader/writer lock and a one-slot semaphore, shared by update, delete and
 * run-time database discovery, serialise changes to a task's set of backup tasks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using Communication.Helper;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.TaskScheduler.Exceptions;
using Helpers;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using MSSqlServerBackup.MSSqlServerDbFacade.Validators;
using MSSqlServerBackup.MultiDatabaseBackup;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Steps;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using RsyncCommunication;
using SynchDb;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models;
using WebSocketCommunication.Dispatchers;
using DbmsType = CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType;
using Interfaces = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using UpdateMultiDbTaskAPIModel = ApiControllers.UpdateMultiDbTaskAPIModel;
using IServiceLevelLockManager = CoreStructure.MultiDatabaseBackup.IServiceLevelLockManager;
using Credentials = CoreStructure.FunctionalSubsystems.CredentialsStore.Credentials;

namespace MSSqlServerBackup
{
    /// <summary>
    /// Keeps no per-call state of its own. Concurrent calls are coordinated through _lockManager
    /// and the _addEditTaskSynchro semaphore. The write lock covers run starts, deletes and local
    /// updates; the read lock covers listings and task control.
    /// </summary>
    public class MultiDbTaskService : IMultiDbTaskService
    {
        #region Constructor

        /// <summary>
        /// One-slot semaphore guarding which backup tasks belong to a task. UpdateMultiTaskLocally,
        /// DeleteMultiTask, AddNewDatabasesToTask and SyncDatabasesFromBackendForEmptyTask each
        /// take it, so a scope edit cannot interleave with databases added at run time.
        /// SemaphoreSlim is not reentrant, so a holder calling another of these would wait on
        /// itself.
        /// </summary>
        private readonly SemaphoreSlim _addEditTaskSynchro = new SemaphoreSlim(1);

        /// <summary>
        /// Creates, updates and removes the single-database backup tasks and excluded-database
        /// records that make up a multi-db task. Its AddBackupTask returns the new local id, or
        /// null when nothing was added.
        /// </summary>
        private readonly ISingleDbBackupService _databaseBackupManager;
        /// <summary>
        /// Service-wide reader/writer lock: the write side is taken for run starts, deletes and
        /// local task updates, the read side for listings and task control actions.
        /// </summary>
        private readonly IServiceLevelLockManager _lockManager;
        /// <summary>
        /// Tracks registered runners by local task id, together with the set of ids marked as
        /// waiting to run.
        /// </summary>
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// Creates runners, starts runs, forwards control actions and receives finish notices.
        /// </summary>
        private readonly IMultiDatabaseBackupRunManager _runManager;
        private readonly IServerInformationService _service;
        private readonly Communication.BackupTasks.IBackupTasksClient _backupTasksClient;
        /// <summary>
        /// Named "NewEachTimeNoTransaction" registration. CRUD paths call CreateOptions per
        /// operation. Where they need atomicity, they open a transaction on the result themselves,
        /// as AddMultiTaskLocally and UpdateMultiTaskLocally do.
        /// </summary>
        private readonly IDbOptionsProvider _dbOptionsProviderNewEachTimeNoTransaction;
        private readonly IKafkaSender _kafkaSender;
        /// <summary>
        /// Public get-only property; its only use here is being handed to each
        /// MultiDatabaseBackupTaskStateMonitor.
        /// </summary>
        public INonBlockindMessageDispatcher _dispatcher { get; }
        private readonly ICredentialsStore _credentialStore;
        private readonly IScheduleService _scheduleService;
        private readonly IMultiDbTaskGuidMapper _mapper;
        private readonly IDatabaseBackupService _databaseBackupService;
        private readonly IDatabaseBackupRepository _databaseBackupRepository;
        /// <summary>
        /// This instance and _multiDbTaskRepository are two injections of the same interface. This
        /// one handles inserts, edits and deletes; the other only links new backup tasks in
        /// UpdateMultiDbTaskInLocalDatabaseForNewDatabases.
        /// </summary>
        private readonly IMultiDbTaskRepository _mutliDbTasksRepository;
        private readonly IFiltersRepository _filtersRepository;
        private readonly ITempDirPathSetting _tempDirPathSetting;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ILocalBackupService _localBackupService;
        private readonly IServerConnectionChecker _serverConnectionChecker;
        /// <summary>
        /// Named "OneContextOneTransaction" registration, used only by RunMultiDbTask. There the
        /// task is loaded straight from the options' context, and the same options go on to the
        /// occurrence repository, the discovery steps and the run manager.
        /// </summary>
        private readonly IDbOptionsProvider _dbOptionsProviderOneContextOneTransaction;
        private readonly IMultiDbTaskReadonlyRepository _readonlyRepo;
        private readonly ISchedulesRepositoryFacade _scheduleFacade;
        private readonly ISqlServerConnector _sqlServerConnector;
        private readonly ISqlPermissionsValidator _permissionsValidator;
        private readonly IWorkflowCancellationCreateCancel _workflowCancellationCreateCancel;
        private readonly IWorkflowCancellation _workflowCancellation;
        private readonly IScheduleHelper _scheduleHelper;
        private readonly IMultiDbTaskOccurrencesRepository _multiDbTaskOccurrencesRepository;
        /// <summary>
        /// Used only to link newly created backup tasks to a task after database discovery or sync.
        /// </summary>
        private readonly IMultiDbTaskRepository _multiDbTaskRepository;
        /// <summary>
        /// Only used by ReportPreflightFailuresWithTimeout when a failed run is closed.
        /// </summary>
        private readonly ITranferGroupInRsyncRegistrationManager _transferGroupRegistrationManager;

        /// <summary>
        /// The two IDbOptionsProvider parameters are told apart only by their Unity named
        /// registrations. Swapping the names would swap the access pattern used for CRUD and for
        /// runs.
        /// </summary>
        public MultiDbTaskService(IServiceLevelLockManager lockManager,
                                  IMultiDbRunnerProvider multiDbRunnerProvider,
                                  ILogger logger,
                                  IMultiDatabaseBackupRunManager runManager,
                                  ISingleDbBackupService databaseBackupManager,
                                  IServerInformationService service,
                                  Communication.BackupTasks.IBackupTasksClient client,
                                  [Unity.Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProviderCRUD,
                                  [Unity.Dependency("OneContextOneTransaction")] IDbOptionsProvider dbOptionsProviderOneContextOneTransaction,
                                  INonBlockindMessageDispatcher dispatcher,
                                  IKafkaSender kafkaSender,
                                  ICredentialsStore credentialStore,
                                  IScheduleService scheduleService,
                                  IMultiDbTaskGuidMapper mapper,
                                  IMultiDbTaskReadonlyRepository readonlyRepo,
                                  IMultiDbTaskRepository mutliDbTasksRepository,
                                  IFiltersRepository filtersRepository,
                                  ISchedulesRepositoryFacade scheduleFacade,
                                  ISqlServerConnector sqlServerConnector,
                                  ISqlPermissionsValidator permissionsValidator,
                                  ITempDirPathSetting tempDirPathSetting,
                                  IServerConnectionChecker serverConnectionChecker,
                                  IWorkflowCancellationCreateCancel workflowCancellationCreateCancel,
                                  IWorkflowCancellation workflowCancellation,
                                  ILoggedUserContext loggedUserContext,
                                  IScheduleHelper scheduleHelper,
                                  ILocalBackupService localBackupService,
                                  IMultiDbTaskOccurrencesRepository multiDbTaskOccurrencesRepository,
                                  IMultiDbTaskRepository multiDbTaskRepository,
                                  IDatabaseBackupRepository databaseBackupRepository,
                                  IDatabaseBackupService databaseBackupService,
                                  ITranferGroupInRsyncRegistrationManager transferGroupRegistrationManager)
        {
            _lockManager = lockManager;
            _multiDbRunnerProvider = multiDbRunnerProvider;
            _logger = logger;
            _runManager = runManager;
            _databaseBackupManager = databaseBackupManager;
            _service = service;
            _backupTasksClient = client;
            _dbOptionsProviderNewEachTimeNoTransaction = dbOptionsProviderCRUD;
            _dbOptionsProviderOneContextOneTransaction = dbOptionsProviderOneContextOneTransaction;
            _dispatcher = dispatcher;
            _kafkaSender = kafkaSender;
            _credentialStore = credentialStore;
            _scheduleService = scheduleService;
            _mutliDbTasksRepository = mutliDbTasksRepository;
            _mapper = mapper;
            _readonlyRepo = readonlyRepo;
            _filtersRepository = filtersRepository;
            _sqlServerConnector = sqlServerConnector;
            _permissionsValidator = permissionsValidator;
            _tempDirPathSetting = tempDirPathSetting;
            _loggedUserContext = loggedUserContext;
            _serverConnectionChecker = serverConnectionChecker;
            _workflowCancellationCreateCancel = workflowCancellationCreateCancel;
            _workflowCancellation = workflowCancellation;
            _scheduleHelper = scheduleHelper;
            _localBackupService = localBackupService;
            _multiDbTaskOccurrencesRepository = multiDbTaskOccurrencesRepository;
            _multiDbTaskRepository = multiDbTaskRepository;
            _databaseBackupRepository = databaseBackupRepository;
            _databaseBackupService = databaseBackupService;
            _scheduleFacade = scheduleFacade;
            _transferGroupRegistrationManager = transferGroupRegistrationManager;
        }
        
        #endregion

        /// <summary>
        /// Resolves a schedule GUID to its local numeric id through the schedule facade. The lookup
        /// is synchronous and wrapped in Task.FromResult, so awaiting it never yields. An empty
        /// GUID is rejected before any lookup.
        /// </summary>
        private Task<long> MapScheduleGuidToLocalId(Guid scheduleId)
        {
            if(scheduleId == Guid.Empty)
            {
                throw new ArgumentException("Must provide non-empty Guid");
            }

            IDbAccessOptions dbOptions = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();
            Schedules.Schedules.Schedule s = _scheduleFacade.GetDbScheduleByGuid(scheduleId, dbOptions);

            return Task.FromResult(s.Id.Value);
        }

        public void VerifySqlBackupPermission(AddMultiDbTaskAPIModel multiDbBackupRequest)
        {
            // Permissions are checked with the request's own login, password, server and
            // authentication type, not with anything stored locally.
            var dbParams = new CoreStructure.FunctionalSubsystems.DatabaseBackup.DbBackupParams(
                multiDbBackupRequest.Authentication.Login,
                multiDbBackupRequest.Authentication.Password,
                multiDbBackupRequest.Server.Name,
                multiDbBackupRequest.Authentication.Type
            );

            // Only the first database name in the scope is checked (null when the scope is empty);
            // further databases are not checked here.
            bool hasSufficientPermissions = _permissionsValidator.VerifyPermission(
                dbParams, 
                multiDbBackupRequest.Scope.DatabaseNames.FirstOrDefault(),
                _logger,
                _sqlServerConnector
            );

            if(!hasSufficientPermissions)
            {
                throw new SqlInsufficientPermissionsException();
            }
        }

        /// <summary>
        /// Switches a task to another schedule. The schedule must exist locally, then the backend
        /// is updated before the local row, so a backend rejection leaves local data untouched. If
        /// the backend reports the schedule missing, it is recreated and the whole method runs
        /// again with the returned id, repeating the local existence check.
        /// </summary>
        public async Task EditDbTaskSchedule(EditMultiTaskScheduleRequest editMultiTaskScheduleRequest, Guid taskId)
        {
            IDbAccessOptions dbOptions = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();

            ValidateAddingScheduleExist(editMultiTaskScheduleRequest.ScheduleId.Value);

            try
            {
                await _backupTasksClient.UpdateMultiTaskSchedule(taskId, editMultiTaskScheduleRequest.ScheduleId.Value, CancellationToken.None);
                await _mutliDbTasksRepository.UpdateMultiDbTaskSchedule(dbOptions, taskId, editMultiTaskScheduleRequest.ScheduleId.Value);
            }
            catch(CoreStructure.Communication.ScheduleNotFoundException)
            {
                // RecreateScheduleIfDeleted hands back the id of the recreated schedule; the
                // recursive call below re-runs validation and both updates with it.
                Guid? newApiId = await _scheduleService.RecreateScheduleIfDeleted(editMultiTaskScheduleRequest.ScheduleId.Value, Schedules.Enums.ScheduleType.DatabaseSchedule);
                var newRequest = new EditMultiTaskScheduleRequest()
                {
                    ScheduleId = newApiId
                };

                await EditDbTaskSchedule(newRequest, taskId);
            }
        }

        /// <summary>
        /// Changes only a task's retention. Order is backend, then local row, then pruning. A
        /// backend failure therefore changes nothing, and a local failure is logged as divergence
        /// and rethrown before any pruning.
        /// </summary>
        public async Task UpdateRetention(ApiControllers.RetentionApiModel retentionApiModel, Guid taskId, CancellationToken cancellationToken)
        {
            MultiDbTask multiDbTask = await GetTaskForPartialUpdate(taskId, cancellationToken);

            // Decided from the stored task before anything is written. Pruning applies only with a
            // local backup path and a lower count: 10 lowered to 5 prunes, 5 raised to 10 does
            // not.
            bool shouldUpdateLocalBackupRetention = !string.IsNullOrEmpty(multiDbTask.LocalBackupPath)
                                                    && retentionApiModel.NumberOfBackups < multiDbTask.Retention.NumberOfBackups;

            await PushPartialUpdateToCloud(multiDbTask, model => model.Retention = retentionApiModel, cancellationToken);

            await PersistLocallyOrLogDivergence(() => _mutliDbTasksRepository.UpdateMultiDbTaskRetention(taskId, retentionApiModel),
                "{message} {taskId}",
                "Retention was accepted by the cloud but persisting it locally failed, local state is now out of sync",
                taskId);

            if(shouldUpdateLocalBackupRetention)
                await _localBackupService.UpdateLocalBackupRetentionAsync(multiDbTask.ApiID, multiDbTask.LocalBackupPath, multiDbTask.Name);
        }

        /// <summary>
        /// Sets ForceSslConnection for a Postgres task. The backend is updated first and the
        /// Postgres server-info row second; a local failure is logged as divergence and rethrown.
        /// </summary>
        public async Task UpdateForceSslConnection(bool forceSslConnection, Guid taskId, CancellationToken cancellationToken)
        {
            MultiDbTask multiDbTask = await GetTaskForPartialUpdate(taskId, cancellationToken);

            // Both the navigation and its id must be present, because the local write below uses
            // ServerInfoPostgresId. Tasks without them get NOT_SUPPORTED.
            if(multiDbTask.ServerInfoPostgres == null || multiDbTask.ServerInfoPostgresId == null)
            {
                throw new ValidationException(String.Empty, "ForceSslConnection", ApiControllers.Requests.JsonErrorCodes.NOT_SUPPORTED);
            }

            // An unchanged value returns early, so no backend call or local write happens.
            if(multiDbTask.ServerInfoPostgres.ForceSslConnection == forceSslConnection)
            {
                return;
            }

            await PushPartialUpdateToCloud(multiDbTask, model => model.Server.ForceSslConnection = forceSslConnection, cancellationToken);

            await PersistLocallyOrLogDivergence(() => _databaseBackupRepository.UpdateForceSsl(forceSslConnection, multiDbTask.ServerInfoPostgresId),
                "{message} {taskId} {forceSslConnection}",
                "Force SSL was accepted by the cloud but persisting it locally failed, the local setting is now out of sync",
                taskId, forceSslConnection);
        }

        /// <summary>
        /// Moves a task's local backups to a new folder and records the new path. Steps: reject
        /// blank input, load the task, validate the new path, move existing files, push to the
        /// backend, persist locally. If the backend call fails or is cancelled, moved files are
        /// moved back before rethrowing. If the local write fails after the backend accepted the
        /// path, the files stay at the new location and the mismatch is logged.
        /// </summary>
        public async Task UpdateLocalBackupPath(string localBackupPath, Guid taskId, CancellationToken cancellationToken)
        {
            if(string.IsNullOrWhiteSpace(localBackupPath))
            {
                throw new ValidationException(string.Empty, "LocalBackupPath", ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED);
            }

            MultiDbTask multiDbTask = await GetTaskForPartialUpdate(taskId, cancellationToken);
            string currentLocalBackupPath = multiDbTask.LocalBackupPath;

            _logger.Info("{message} {taskId} {currentLocalBackupPath} {newLocalBackupPath}",
                "Changing local backup path", taskId, currentLocalBackupPath, localBackupPath);

            // Validation runs before any file is touched.
            _localBackupService.ValidateLocalPath(localBackupPath);

            // True only when files were actually moved; RollbackMovedLocalBackupFiles relies on it
            // to decide whether to move them back.
            bool filesWereMoved = MoveLocalBackupFilesIfNeeded(multiDbTask, localBackupPath);

            try
            {
                await PushPartialUpdateToCloud(multiDbTask, model => model.LocalBackupPath = localBackupPath, cancellationToken);
            }
            catch(Exception cloudException)
            {
                _logger.Error(cloudException, "{message} {taskId} {currentLocalBackupPath} {newLocalBackupPath} {filesWereMoved}",
                    "Local backup path was rejected by the cloud or the call was cancelled, any moved files are being restored",
                    taskId, currentLocalBackupPath, localBackupPath, filesWereMoved);

                // The roll-back goes from the new path back to the old one. Its own errors are
                // logged and swallowed, so the backend exception is what propagates.
                RollbackMovedLocalBackupFiles(filesWereMoved, localBackupPath, currentLocalBackupPath, multiDbTask.Name);

                throw;
            }

            // Decided after the move: a full backup is forced on child tasks only when the path
            // really changed and the new folder holds no backups for this task name. Old path
            // empty with a new, empty "E:\Bk" gives true. Old "D:\Bk" whose files were just moved
            // to "E:\Bk" gives false, because the moved backups are found there.
            bool forceFullBackupOnChildTasks = LocalBackupPathChanged(currentLocalBackupPath, localBackupPath) &&
                                               !_localBackupService.HasLocalBackupsForTask(localBackupPath, multiDbTask.Name);

            // CancellationToken.None keeps the caller's cancellation from aborting the local write
            // after the backend has accepted the path.
            await PersistLocallyOrLogDivergence(() => _mutliDbTasksRepository.UpdateMultiDbTaskLocalBackupPath(taskId, localBackupPath,
                                                                                                              forceFullBackupOnChildTasks,
                                                                                                              _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(),
                                                                                                              CancellationToken.None),
                "{message} {taskId} {currentLocalBackupPath} {newLocalBackupPath} {filesWereMoved}",
                "Local backup path was accepted by the cloud but persisting it locally failed, local state is now out of sync",
                taskId, currentLocalBackupPath, localBackupPath, filesWereMoved);
        }

        /// <summary>
        /// Runs a local write that follows a successful backend call. On failure it logs with the
        /// divergence reason inserted as the first template argument and rethrows. Templates
        /// therefore start with {message}: for "{message} {taskId}" and arguments (taskId), the
        /// logged arguments become (reason, taskId).
        /// </summary>
        private async Task PersistLocallyOrLogDivergence(Func<Task> persistLocally,
                                                         string logTemplate,
                                                         string divergenceReason,
                                                         params object[] logArguments)
        {
            try
            {
                await persistLocally();
            }
            catch(Exception persistException)
            {
                // Prepend keeps the caller's arguments in order behind the reason.
                object[] logArgumentsWithDivergenceReason = logArguments.Prepend(divergenceReason).ToArray();
                _logger.Error(persistException, logTemplate, logArgumentsWithDivergenceReason);

                throw;
            }
        }

        /// <summary>
        /// Moves backups back after a rejected path change. The caller passes the paths new-to-old:
        /// sourcePath is where the files are now, destinationPath their original folder. Nothing
        /// happens when no move took place, and a failed roll-back is only logged.
        /// </summary>
        private void RollbackMovedLocalBackupFiles(bool filesWereMoved, string sourcePath, string destinationPath, string taskName)
        {
            if(!filesWereMoved)
            {
                return;
            }

            try
            {
                _localBackupService.MoveAllLocalBackupFiles(sourcePath, destinationPath, taskName);
            }
            catch(Exception rollbackException)
            {
                _logger.Error(rollbackException, "{message} {sourcePath} {destinationPath}",
                    "Error while moving local backup files back", sourcePath, destinationPath);
            }
        }

        /// <summary>
        /// Loads the task with all related data through a fresh options instance. A missing task
        /// becomes MultiDbTaskNotFoundException, so the partial updates never work on null.
        /// </summary>
        private async Task<MultiDbTask> GetTaskForPartialUpdate(Guid taskId, CancellationToken cancellationToken)
        {
            MultiDbTask multiDbTask = await _readonlyRepo.GetTaskWithAllRelatedData(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(),
                                                                                    taskId, cancellationToken);

            if(multiDbTask == null)
            {
                throw new MultiDbTaskNotFoundException(taskId);
            }

            return multiDbTask;
        }

        /// <summary>
        /// The backend takes a full update model, so the stored task is mapped to one and
        /// applyChange overwrites just the changed field. Every other value sent comes from local
        /// state.
        /// </summary>
        private Task PushPartialUpdateToCloud(MultiDbTask multiDbTask, Action<UpdateMultiDbTaskAPIModel> applyChange, CancellationToken cancellationToken)
        {
            UpdateMultiDbTaskAPIModel updateRequest = MultiDbTaskMapper.MapMultiDbTaskToUpdateMultiDbTaskAPIModel(multiDbTask);

            applyChange(updateRequest);

            return _backupTasksClient.UpdateMultiDbTask(multiDbTask.ApiID, updateRequest, cancellationToken);
        }

        /// <summary>
        /// Returns true only when a move actually happened. No move is tried when either path is
        /// empty or both name the same folder, nor when the current folder cannot be reached; then
        /// a warning is logged and old backups stay there. A failed move is logged and rethrown, so
        /// UpdateLocalBackupPath stops before the backend is contacted.
        /// </summary>
        private bool MoveLocalBackupFilesIfNeeded(MultiDbTask multiDbTask, string newLocalBackupPath)
        {
            string currentLocalBackupPath = multiDbTask.LocalBackupPath;

            if(!ShouldMoveLocalBackupFiles(currentLocalBackupPath, newLocalBackupPath))
            {
                return false;
            }

            if(!_localBackupService.LocalBackupPathExists(currentLocalBackupPath))
            {
                _logger.Warn("{message} {currentLocalBackupPath}",
                    "Current local backup path is not accessible, skipping the move - existing local backups may remain there",
                    currentLocalBackupPath);

                return false;
            }

            try
            {
                _localBackupService.MoveAllLocalBackupFiles(currentLocalBackupPath, newLocalBackupPath, multiDbTask.Name);
            }
            catch(Exception moveException)
            {
                _logger.Error(moveException, "{message} {currentLocalBackupPath} {newLocalBackupPath}",
                    "Error while moving local backup files, they may be split between both directories", currentLocalBackupPath, newLocalBackupPath);

                throw;
            }

            return true;
        }

        /// <summary>
        /// True when no path was set before, or the new one names a different folder per
        /// PathUtil.ArePathsEqual. Unlike ShouldMoveLocalBackupFiles, an empty current path counts
        /// as a change: null to "E:\Bk" is a change with nothing to move.
        /// </summary>
        private static bool LocalBackupPathChanged(string currentLocalBackupPath, string newLocalBackupPath)
        {
            return string.IsNullOrEmpty(currentLocalBackupPath) || !PathUtil.ArePathsEqual(currentLocalBackupPath, newLocalBackupPath);
        }

        /// <summary>
        /// Creates a task on the backend and then locally, returning the local id. Before the
        /// backend call, the request is logged with passwords masked, trimmed, validated and
        /// checked against a local schedule. Its scope is expanded when it covers all databases,
        /// filtered, and its name sanitised and checked for uniqueness. If the local part fails and
        /// no local row exists for the backend id, the backend task is removed, so both sides stay
        /// aligned, and the original exception is rethrown.
        /// </summary>
        public async Task<long> AddMultiTask(AddMultiDbTaskAPIModel request, CancellationToken cancellationToken)
        {
            _logger.Info("{message}{body}", "AddMultiTask Started", SerializeRequestWithoutSecrets(request));

            request.TrimWhitespaceCharacters();
            request.Validate();

            Guid authTaskId = request.ScheduleSettings.ScheduleId.Value;
            ValidateAddingScheduleExist(authTaskId);

            await AssignNonSystemDatabasesToRequest(request.Scope, request.Authentication, request.Server);

            FilterDatabasesBeforeAddOrUpdate(request.Filter, request.Scope);

            // Sanitising happens before the uniqueness check, so names differing only in forbidden
            // characters, such as "a/b" and "a:b", collide as "a_b".
            request.Name = SanitizeTaskName(request.Name);
            string taskName = request.Name;

            await ValidateTaskNameUniqueAsync(taskName);

            // The first lambda is the plain backend call. The second, when used, writes the new
            // schedule id into the request, so the ScheduleId mapped below follows the id the
            // backend accepted.
            Communication.BackupTasks.BackupTasksAddMultiDbTaskResponse response = await _scheduleHelper.RecreateScheduleIfDeleted(
                () => _backupTasksClient.AddMultiDbTask(request, cancellationToken),
                request.ScheduleSettings.ScheduleId.Value,
                Schedules.Enums.ScheduleType.DatabaseSchedule,
                newScheduleId =>
                {
                    request.ScheduleSettings.ScheduleId = newScheduleId;
                    return _backupTasksClient.AddMultiDbTask(request, cancellationToken);
                });

            MultiDbTask multiDbTask;

            try
            {
                long scheduleId = await MapScheduleGuidToLocalId(request.ScheduleSettings.ScheduleId.Value);

                long? credentialId = null;

                // Only SQL Server and Postgres logins are stored; Windows authentication stores
                // nothing and credentialId stays null.
                if(request.Authentication.Type == Interfaces.AuthenticationType.SqlServer || request.Authentication.Type == Interfaces.AuthenticationType.Postgres)
                {
                    var credentials = new OrdinaryCredentials(request.Authentication.Login, request.Authentication.Password);
                    credentialId = _credentialStore.SaveCredential(credentials);
                }
                
                // Merges backend ids of user and system databases into one map. Union drops only
                // identical key/value pairs, and ToDictionary throws on a key repeated with a
                // different value.
                Dictionary<long, string> databasesRemoteIds = response.Databases.Union(response.SystemDatabases).ToDictionary(pair => pair.Key, pair => pair.Value);

                var serviceModel = new ApiControllers.ServiceAddModel(request, scheduleId, response.Id, databasesRemoteIds, credentialId);
                multiDbTask = await AddMultiTaskLocally(serviceModel, scheduleId, cancellationToken);
            }
            catch(Exception ex)
            {
                // Compensation. If a local row for the backend id exists anyway, the backend task
                // is kept and the error rethrown; otherwise the backend task is removed before
                // rethrowing. An exception from RemoveBackupTasks itself replaces the original
                // one.
                MultiDbTask remoteTask = await _readonlyRepo.GetTask(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), response.Id, cancellationToken);

                if(remoteTask != null)
                {
                    throw;
                }
                
                await _backupTasksClient.RemoveBackupTasks(new List<Guid> { response.Id }, cancellationToken);
                _logger.Warn("{message} {apiId} {exception}", "Remove remote backup task", response.Id, ex);
                throw;
            }

            return multiDbTask.Id;
        }

        /// <summary>
        /// Produces the request as compact JSON with every property named "Password", at any depth
        /// and in any letter case, replaced by "***".
        /// </summary>
        private static string SerializeRequestWithoutSecrets(object request)
        {
            JObject loggedRequest = JObject.FromObject(request);

            // The matches are copied with ToList first, because assigning Value while enumerating
            // Descendants would change the tree being walked.
            foreach(JProperty secret in loggedRequest.Descendants().OfType<JProperty>()
                                                     .Where(property => string.Equals(property.Name, "Password", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                secret.Value = "***";
            }

            return loggedRequest.ToString(Formatting.None);
        }

        /// <summary>
        /// Narrows the scope's DatabaseNames to those the filter allows; a null filter leaves the
        /// list as is. Any exception is logged and swallowed, so the request continues with the
        /// list unfiltered.
        /// </summary>
        private void FilterDatabasesBeforeAddOrUpdate(ApiControllers.DatabaseFilterApiModel requestFilter, ApiControllers.ScopeAPIModel scopeAPIModel)
        {
            try
            {
                if(requestFilter == null)
                    return;

                var filter = new FilterDatabaseBackup(new DatabaseBackupFilter { FilterType = requestFilter.Type, 
                                                                                 Mask = requestFilter.Mask });

                scopeAPIModel.DatabaseNames = scopeAPIModel.DatabaseNames.Where(databaseName => filter.Allow(databaseName)).ToList();
            }
            catch(Exception e)
            {
                _logger.Error(e, "{message}", "Error while filtering databases");
            }
        }

        /// <summary>
        /// Only for the AllDatabases scope. DatabaseNames is replaced with the server's databases
        /// that are neither system databases nor already covered by a backup task, discarding
        /// whatever the caller sent. Updates and scope changes pass the task's own ApiID as
        /// excludeTaskId; other scope types are left untouched.
        /// </summary>
        private async Task AssignNonSystemDatabasesToRequest(ApiControllers.ScopeAPIModel requestScope,
                                                             ApiControllers.Requests.AuthAPIModel requestAuthentication,
                                                             ApiControllers.ServerInfo requestServerInfo,
                                                             Guid? excludeTaskId = null)
        {
            if(requestScope.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.ScopeType.AllDatabases)
            {
                ServerInformation databases = await _service.GetDatabases(new ApiControllers.Requests.DatabaseListRequest {
                                                                           Authentication = requestAuthentication,
                                                                           Server = requestServerInfo
                                                                       }, false, excludeTaskId);

                IEnumerable<DatabaseInfo> filtered = databases.Databases.Where(x => !x.IsSystemDatabase).Where(x => !x.HasBackupTask);
                requestScope.DatabaseNames = filtered.Select(x => x.Name).ToList();
            }
        }

        /// <summary>
        /// Rejects a schedule GUID unknown to the local database with
        /// DbOrFileScheduleNotFoundException, before any backend call in the add and update paths.
        /// </summary>
        private void ValidateAddingScheduleExist(Guid scheduleId)
        {
            IDbAccessOptions dbOptions = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();
            Schedules.Schedules.DatabaseSchedule schedule = _scheduleFacade.GetDbScheduleByGuid(scheduleId, dbOptions);

            if(schedule == null)
            {
                throw new DbOrFileScheduleNotFoundException(scheduleId);
            }
        }

        /// <summary>
        /// Writes the whole task in one transaction: user and system backup tasks,
        /// excluded-database records, optional filter, server info, optional Postgres config, and
        /// finally the task row. Disposing an EF Core transaction without CommitAsync rolls it
        /// back, so an exception before the commit leaves the writes made through it uncommitted.
        /// </summary>
        private async Task<MultiDbTask> AddMultiTaskLocally(ApiControllers.ServiceAddModel request, long scheduleId, CancellationToken cancellationToken)
        {
            MultiDbTask multiDbTask;
            IDbAccessOptions options = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();

            using(IDbContextTransaction transaction = await options.GenerateTransaction(cancellationToken))
            {
                List<long> backupTaskIds = new List<long>();
                // Excluded names are removed from the user databases: names [a, b, c] with
                // excluded [b] give backup tasks for a and c, and an excluded record for b below.
                List<string> databasesToAdd = !request.Scope.ExcludedFromBackupDatabaseNames.Any() ? request.Scope.DatabaseNames
                    : request.Scope.DatabaseNames.Where(database => !request.Scope.ExcludedFromBackupDatabaseNames.Contains(database)).ToList();

                backupTaskIds = databasesToAdd.Select(name => request.CreateSingleDbBackupRequest(name)).Select(_databaseBackupManager.AddBackupTask).Select(x => x.Value).ToList();

                // System databases get their own backup tasks, flagged by the second argument
                // true; a null list means none.
                if(request.Scope.SystemDatabaseNames != null)
                    backupTaskIds.AddRange(request.Scope.SystemDatabaseNames.Select(name => request.CreateSingleDbBackupRequest(name, true)).Select(_databaseBackupManager.AddBackupTask).Select(x => x.Value));

                List<long> excludedDatabaseIds = request.Scope.ExcludedFromBackupDatabaseNames.Select(databaseName => _databaseBackupManager.AddExcludedDatabase(databaseName).Value).ToList();

                long? filterId = request.Filter == null ? null : _filtersRepository.AddDatabaseBackupFilter(request.Filter, options);
                long serverInfoId = await _databaseBackupRepository.AddServerInfo(request.Server, options);
                long? postgresConfigId = request.PostgresConfig == null ? null : await _databaseBackupRepository.AddPostgresConfig(request.PostgresConfig, options);
                // The single server-info id lands in exactly one slot: a Postgres server fills the
                // Postgres id and leaves the SQL Server id null, any other DBMS the reverse.
                bool isPostgres = request.Server.DbmsType == DbmsType.Postgres;

                var model = new SynchDb.MultiDatabaseBackup.Impl.MultiDbTaskCreateModel(request, filterId, scheduleId, backupTaskIds, request.ApiId,
                    isPostgres ? serverInfoId : null, isPostgres ? null : serverInfoId, postgresConfigId, excludedDatabaseIds);
                multiDbTask = await _mutliDbTasksRepository.InsertMultiDbTask(options, model);

                // CancellationToken.None, so a cancellation arriving after all writes succeeded
                // cannot leave them uncommitted.
                await transaction.CommitAsync(CancellationToken.None);
            }

            return multiDbTask;
        }

        /// <summary>
        /// Applies a full edit of a task. First come validation, schedule existence, default
        /// authentication, a sanitised name unique among other tasks, sufficient credentials and an
        /// unchanged SQL Server name. Then local backups move if the path changed and the backend
        /// is updated (recreating a deleted schedule); on backend failure the files move back.
        /// After that come credentials, the local rows, removal of old credentials, and renaming
        /// and pruning of local backups.
        /// </summary>
        public async Task<long> UpdateMultiTask(long localId, Guid apiId, UpdateMultiDbTaskAPIModel request, CancellationToken cancellationToken)
        {
            request.TrimWhitespaceCharacters();
            request.Validate();

            ValidateAddingScheduleExist(request.ScheduleSettings.ScheduleId.Value);

            MultiDbTask task = await _readonlyRepo.GetTask(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), apiId, cancellationToken);

            // Without authentication in the request, the stored type is kept with no login or
            // password. GetCredentialsUpdateInformation reads that as "keep the current
            // credentials".
            if(request.Authentication == null)
            {
                request.Authentication = new ApiControllers.Requests.AuthAPIModel { Type = task.Authentication.Type };
            }

            request.Name = SanitizeTaskName(request.Name);

            // Passing the task's ApiID lets the task keep its own name.
            await ValidateTaskNameUniqueAsync(request.Name, task.ApiID);

            ValidateSufficientAuthetnicationDataToUpdate(task, request);

            if(request.Server.DbmsType == DbmsType.SqlServer)
            {
                // The comparison is ordinal, so even a letter-case change such as "SRV01" to
                // "srv01" is rejected.
                if(!task.ServerInfoSqlServer.Name.Equals(request.Server.Name, StringComparison.Ordinal))
                {
                    throw new ValidationException("server", "name", "cannotChange");
                }
            }

            await AssignNonSystemDatabasesToRequest(request.Scope, request.Authentication, request.Server, task.ApiID);

            // A selected-databases scope carries no filter, so any filter sent with it is dropped
            // before filtering and before the backend call.
            if(request.Scope.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.ScopeType.SelectedDatabases)
            {
                request.Filter = null;
            }

            FilterDatabasesBeforeAddOrUpdate(request.Filter, request.Scope);
          
            // The flags below compare the request with the stored task, so they are computed
            // before anything changes.
            string localBackupPath = task.LocalBackupPath;
            bool isPathSet = !string.IsNullOrEmpty(localBackupPath);
            if(isPathSet) _localBackupService.ValidateLocalPath(localBackupPath);

            bool shouldUpdateLocalBackupRetention = ShouldUpdateLocalBackupRetention(task, request, isPathSet);
            bool shouldUpdateLocalBackupNames = ShouldUpdateLocalBackupNames(task, request, isPathSet);
            
            // Old and new path are both set and differ. The move happens before the backend call,
            // so a failed move aborts the edit before the backend sees it.
            bool shouldMoveLocalBackupFiles = ShouldMoveLocalBackupFiles(task.LocalBackupPath, request.LocalBackupPath);

            if(shouldMoveLocalBackupFiles)
            {
                _localBackupService.ValidateLocalPath(request.LocalBackupPath);
                _localBackupService.MoveAllLocalBackupFiles(localBackupPath, request.LocalBackupPath, task.Name);
            }

            Communication.BackupTasks.BackupTasksAddMultiDbTaskResponse response;
            try
            {
                response = await _scheduleHelper.RecreateScheduleIfDeleted(
                    () => _backupTasksClient.UpdateMultiDbTask(task.ApiID, request, cancellationToken),
                    request.ScheduleSettings.ScheduleId.Value,
                    Schedules.Enums.ScheduleType.DatabaseSchedule,
                    newScheduleId =>
                    {
                        request.ScheduleSettings.ScheduleId = newScheduleId;
                        return _backupTasksClient.UpdateMultiDbTask(task.ApiID, request, cancellationToken);
                    });
            }
            catch(System.Exception)
            {
                // Files are moved back only when they were moved above; the precomputed flag
                // stands for that.
                if(shouldMoveLocalBackupFiles)
                {
                    _localBackupService.MoveAllLocalBackupFiles(request.LocalBackupPath, localBackupPath, task.Name);
                }
                throw;
            }

            long scheduleId = await MapScheduleGuidToLocalId(request.ScheduleSettings.ScheduleId.Value);

            // New credentials are saved here when they change. The old ones are deleted only after
            // the local update succeeds.
            ChangeCredentialInfo changeCredentialsInfo = GetCredentialsUpdateInformation(request, task);


            Dictionary<long, string> databasesRemoteIds = response.Databases.Union(response.SystemDatabases).ToDictionary(pair => pair.Key, pair => pair.Value);

            var serviceModel = new ApiControllers.ServiceAddModel(request, scheduleId, task.ApiID, databasesRemoteIds, changeCredentialsInfo.CredentialsIdToSet);
            MultiDbTask result = await UpdateMultiTaskLocally(task.Id, serviceModel, cancellationToken);

            // Deleting the previous credentials last means a failing local update leaves them in
            // place for the row that still references them.
            if(changeCredentialsInfo.CredentialsIdToRemove != null)
            {
                _credentialStore.DeleteCredentials((int)changeCredentialsInfo.CredentialsIdToRemove.Value);
            }

            // Renaming and pruning work on the folder where the files now are: the new path after
            // a move, otherwise the unchanged one.
            if(shouldUpdateLocalBackupNames) _localBackupService.UpdateLocalBackupNames(shouldMoveLocalBackupFiles ? request.LocalBackupPath : localBackupPath, request.Name, task.Name);
            if(shouldUpdateLocalBackupRetention) await _localBackupService.UpdateLocalBackupRetentionAsync(task.ApiID, shouldMoveLocalBackupFiles ? request.LocalBackupPath : localBackupPath, request.Name);

            return result.Id;
        }


        /// <summary>
        /// Changes only the databases in scope. The backend takes a full model, so it is rebuilt
        /// from the stored task with authentication re-read from the credential store, and the new
        /// scope is swapped in. A non-Windows task whose credentials are gone from the store is
        /// rejected. Unlike UpdateMultiTask there is no schedule recreation, and the local update
        /// keeps the stored schedule and credentials ids.
        /// </summary>
        public async Task<long> UpdateMultiTaskScope(long localId, Guid apiId, ScopeUpdateRequest scope, CancellationToken cancellationToken)
        {
            if(scope == null)
            {
                throw new ValidationException(nameof(ApiControllers.ScopeAPIModel), "scope", ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED);
            }

            scope.Validate(nameof(ApiControllers.ScopeAPIModel));

            MultiDbTask task = await _readonlyRepo.GetTaskWithAllRelatedData(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), apiId, cancellationToken);
            Credentials credentials = GetCredentialsForTask(task);

            if(task.Authentication.Type != Interfaces.AuthenticationType.WindowsNT && credentials == null)
            {
                throw new ValidationException(nameof(ApiControllers.Requests.AuthAPIModel), "credentials", "missingFromStore");
            }

            UpdateMultiDbTaskAPIModel updateRequest = MultiDbTaskMapper.MapMultiDbTaskToUpdateMultiDbTaskAPIModel(task);
            updateRequest.Authentication = task.Authentication.ToAPIAuthModel(credentials?.User, credentials?.Password);
            updateRequest.Scope = scope;
            // The flag is copied only when sent; when absent, the mapped model keeps its own
            // value.
            if(scope.DeleteMissingDatabasesFromTask.HasValue)
            {
                updateRequest.DeleteMissingDatabasesFromTask = scope.DeleteMissingDatabasesFromTask.Value;
            }
            await AssignNonSystemDatabasesToRequest(updateRequest.Scope, updateRequest.Authentication, updateRequest.Server, task.ApiID);

            FilterDatabasesBeforeAddOrUpdate(updateRequest.Filter, updateRequest.Scope);

            Communication.BackupTasks.BackupTasksAddMultiDbTaskResponse response = await _backupTasksClient.UpdateMultiDbTask(task.ApiID, updateRequest, cancellationToken);

            Dictionary<long, string> databasesRemoteIds = response.Databases.Union(response.SystemDatabases).ToDictionary(pair => pair.Key, pair => pair.Value);

            var serviceModel = new ApiControllers.ServiceAddModel(updateRequest, task.SchedulesId.Value, task.ApiID, databasesRemoteIds, task.CredentialsId);
            MultiDbTask result = await UpdateMultiTaskLocally(task.Id, serviceModel, cancellationToken);

            return result.Id;
        }

        /// <summary>
        /// True when a local path is set and the retention count drops, e.g. 7 to 3; raising it
        /// needs no pruning.
        /// </summary>
        private bool ShouldUpdateLocalBackupRetention(MultiDbTask task, UpdateMultiDbTaskAPIModel request, bool isPathSet) => isPathSet && request.Retention.NumberOfBackups < task.Retention.NumberOfBackups;
        /// <summary>
        /// True when a local path is set and the name changes; existing local backups are then
        /// renamed from the old to the new name.
        /// </summary>
        private bool ShouldUpdateLocalBackupNames(MultiDbTask task, UpdateMultiDbTaskAPIModel request, bool isPathSet) => isPathSet && request.Name != task.Name;

        /// <summary>
        /// Moving needs both paths set and different per PathUtil.ArePathsEqual. "D:\A" to "E:\B"
        /// moves; null to "E:\B" does not, as nothing is stored yet; "D:\A" to empty does not.
        /// </summary>
        private static bool ShouldMoveLocalBackupFiles(string currentLocalBackupPath, string newLocalBackupPath)
        {
            return !string.IsNullOrEmpty(currentLocalBackupPath) && !string.IsNullOrEmpty(newLocalBackupPath) && !PathUtil.ArePathsEqual(currentLocalBackupPath, newLocalBackupPath);
        }

        /// <summary>
        /// Only the switch from Windows to SQL Server authentication is checked here. It needs both
        /// login and password, because no stored credentials exist to fill a gap. The error lists a
        /// general reason plus one NOT_PROVIDED entry per missing field, so a missing password
        /// alone gives two entries.
        /// </summary>
        private void ValidateSufficientAuthetnicationDataToUpdate(MultiDbTask task, UpdateMultiDbTaskAPIModel request)
        {
            if(request.Authentication.Type == Interfaces.AuthenticationType.SqlServer && task.Authentication.Type == Interfaces.AuthenticationType.WindowsNT &&
               (request.Authentication.Password == null || request.Authentication.Login == null))
            {
                var reasons = new List<ValidationInfo>
                {
                    new ValidationInfo { FieldName = string.Empty, Reason = "When current authentication is set to Windows authentication, must pass login and password when changing to Sql Server authentication" }
                };

                if(request.Authentication.Login == null)
                {
                    reasons.Add(new ValidationInfo { FieldName = "Login", Reason = ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED });
                }

                if(request.Authentication.Password == null)
                {
                    reasons.Add(new ValidationInfo { FieldName = "Password", Reason = ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED });
                }

                throw new ValidationException("Authentication", reasons);
            }
        }

        /// <summary>
        /// For each requested name, an existing backup task with exactly that name (case-sensitive)
        /// is updated and its id kept. Otherwise a new one is added, and any live excluded-database
        /// record for the name is removed, because the database is now backed up. All ids are
        /// appended to backupTaskIds, which becomes the task's full list. Single throws if two
        /// backup tasks share the name.
        /// </summary>
        private void ModifyExistingBackupsOrAddNew(List<long> backupTaskIds, List<string> databaseNames, MultiDbTask multiDbTask, ApiControllers.ServiceAddModel request, bool isSystemDatabase = false)
        {
            foreach(string databaseName in databaseNames)
            {
                if(multiDbTask.BackupTasks.Any(backupTask => backupTask.DatabaseName == databaseName))
                {
                    var singleDbBackupRequest = request.CreateSingleDbBackupRequest(databaseName, isSystemDatabase);

                    // For SQL Server tasks the server name is forced to the stored one, which
                    // UpdateMultiTask also forbids changing.
                    if(multiDbTask.ServerInfoSqlServer != null)
                        singleDbBackupRequest.ServerName = multiDbTask.ServerInfoSqlServer.Name;
                    
                    _databaseBackupManager.UpdateBackupTask(singleDbBackupRequest);
                    long id = multiDbTask.BackupTasks.Single(x => x.DatabaseName == databaseName).Id;
                    backupTaskIds.Add(id);
                }
                else
                {
                    var singleDbBackupRequest = request.CreateSingleDbBackupRequest(databaseName, isSystemDatabase);
                    long? backupTaskId = _databaseBackupManager.AddBackupTask(singleDbBackupRequest);
                    backupTaskIds.Add(backupTaskId.Value);

                    var excludedDatabase = multiDbTask.ExcludedFromBackupDatabases?.FirstOrDefault(d => d.DatabaseName == databaseName && !d.IsDeleted);

                    if(excludedDatabase != null)
                    {
                        // Removed from the loaded collection as well as through the manager, so
                        // ModifyExcludedDatabaseOrAddNew no longer finds it in this call.
                        multiDbTask.ExcludedFromBackupDatabases.Remove(excludedDatabase);
                        _databaseBackupManager.RemoveExcludedDatabase(excludedDatabase.Id);
                    }
                }
            }
        }
        /// <summary>
        /// When AutomaticallyAddNewDatabases is explicitly false, every live excluded-database
        /// record is removed. When it is true or unset, and only for a selected-databases scope,
        /// records are created for excluded names that have none yet. Only those new records' ids
        /// are added to the list.
        /// </summary>
        private void ModifyExcludedDatabaseOrAddNew(List<long> localExcludedDatabaseIds, List<BackupTasks> databaseBackupTasksToRemove, MultiDbTask multiDbTask, ApiControllers.ServiceAddModel request)
        {
            if(request.Scope.AutomaticallyAddNewDatabases.HasValue && !request.Scope.AutomaticallyAddNewDatabases.Value)
            {
                foreach(var excludedFromBackupDatabases in multiDbTask.ExcludedFromBackupDatabases.Where(excludedFromBackupDatabases => !excludedFromBackupDatabases.IsDeleted))
                {
                    _databaseBackupManager.RemoveExcludedDatabase(excludedFromBackupDatabases.Id);
                }
            }
            else
            {
                if(request.Scope.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.ScopeType.SelectedDatabases)
                    localExcludedDatabaseIds.AddRange(request.Scope.ExcludedFromBackupDatabaseNames.Where(databaseName => multiDbTask.ExcludedFromBackupDatabases?.FirstOrDefault(d => d.DatabaseName == databaseName && !d.IsDeleted) == null)
                                                      .Select(databaseName => _databaseBackupManager.AddExcludedDatabase(databaseName).Value));
            }
        }

        /// <summary>
        /// Lock order is the service write lock, then the transaction, then _addEditTaskSynchro. If
        /// WaitAsync is never reached, Release in finally is skipped.
        /// </summary>
        private async Task<MultiDbTask> UpdateMultiTaskLocally(long localId, ApiControllers.ServiceAddModel request, CancellationToken cancellationToken)
        {
            bool addEditTaskSynchroAcquired = false;
            _lockManager.EnterWriteLock();
            try
            {
                IDbAccessOptions options = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();
                // Any exception before CommitAsync disposes the transaction uncommitted, rolling
                // back writes made on it.
                using(IDbContextTransaction transaction = await options.GenerateTransaction(cancellationToken))
                {
                    await _addEditTaskSynchro.WaitAsync();
                    addEditTaskSynchroAcquired = true;
                    // Reloaded inside the transaction and under the semaphore, so the backup tasks
                    // compared below reflect what was stored once the lock was taken.
                    MultiDbTask multiDbTask = await _readonlyRepo.GetTaskWithAllRelatedData(options, localId, cancellationToken);

                    // The SSL flag is written on every Postgres update, changed or not.
                    if(request.Server.DbmsType == DbmsType.Postgres)
                    {
                        await _databaseBackupRepository.UpdateForceSsl(request.Server.ForceSslConnection, multiDbTask.ServerInfoPostgresId);
                    }

                    // Runs before any change. Any requested name the repository reports as already
                    // backed up on that server (the task's ApiID is passed along) throws, and
                    // nothing is modified.
                    await ValidateCanAddDatabasesToBackup(request.Server, AllRequestedDatabaseNames(request.Scope), multiDbTask.ApiID, options);
                    
                    List<long> localBackupTaskIds = new List<long>();
                    List<long> localExcludedDatabaseIds = new List<long>();
                    List<string> databasesToAdd = new List<string>();
                    
                    // With AllDatabases the names were already computed by
                    // AssignNonSystemDatabasesToRequest; with other scopes the excluded names are
                    // taken out.
                    databasesToAdd = request.Scope.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.ScopeType.AllDatabases ? request.Scope.DatabaseNames
                                                                                                                                                        : request.Scope.DatabaseNames.Where(database => !request.Scope.ExcludedFromBackupDatabaseNames.Contains(database))
                                                                                                                                                                                     .ToList();
                    
                    // Fills localBackupTaskIds with the ids of updated and newly added
                    // user-database tasks; system databases follow.
                    ModifyExistingBackupsOrAddNew(localBackupTaskIds, databasesToAdd, multiDbTask, request);
                    
                    // SystemDatabaseNames may be null, as in the lines just below.
                    if(request.Scope.SystemDatabaseNames != null)
                        ModifyExistingBackupsOrAddNew(localBackupTaskIds, request.Scope.SystemDatabaseNames, multiDbTask, request, true);
                    
                    // Every name still requested, user or system; a stored backup task whose
                    // database is not in this list is removed below.
                    List<string> allDatabaseNames = new List<string>();
                    if(request.Scope.DatabaseNames != null)
                        allDatabaseNames.AddRange(request.Scope.DatabaseNames);
                    if(request.Scope.SystemDatabaseNames != null)
                        allDatabaseNames.AddRange(request.Scope.SystemDatabaseNames);
                    
                    // Example: stored tasks for a, b and c with requested [a, c] leave b to be
                    // removed.
                    List<BackupTasks> databaseBackupTasksToRemove = multiDbTask.BackupTasks.Where(x => !allDatabaseNames.Contains(x.DatabaseName)).ToList();
                    
                    ModifyExcludedDatabaseOrAddNew(localExcludedDatabaseIds, databaseBackupTasksToRemove, multiDbTask, request);


                    var model = new SynchDb.MultiDatabaseBackup.Impl.MultiDbTaskUpdateModel(localId, request.ScheduleId,
                                                                                               request, localBackupTaskIds, localExcludedDatabaseIds);

                    MultiDbTask multiDbTaskModel = await _mutliDbTasksRepository.UpdateMultiDbTask(options, model);
                    // Removals run after the task row is updated, inside the same transaction.
                    foreach(BackupTasks backupTasks in databaseBackupTasksToRemove)
                    {
                        _databaseBackupRepository.RemoveDbBackup(backupTasks.Id, options);
                    }

                    // Committed with CancellationToken.None, so a late cancellation cannot leave
                    // the finished writes uncommitted.
                    await transaction.CommitAsync(CancellationToken.None);

                    return multiDbTaskModel;
                }
            }
            finally
            {
                if(addEditTaskSynchroAcquired)
                    _addEditTaskSynchro.Release();
                _lockManager.ExitWriteLock();
            }
        }

        /// <summary>
        /// Concatenates user and system names, treating either null list as empty: [a, b] with null
        /// gives [a, b].
        /// </summary>
        private static List<string> AllRequestedDatabaseNames(ApiControllers.ScopeAPIModel scope) => (scope.DatabaseNames ?? Enumerable.Empty<string>()).Concat(scope.SystemDatabaseNames ?? Enumerable.Empty<string>()).ToList();

        /// <summary>
        /// Matching is case-insensitive, so "Sales" conflicts with an existing "sales". The first
        /// conflict throws DatabaseAlreadyBackedUpException with server and database name.
        /// </summary>
        private async Task ValidateCanAddDatabasesToBackup(ApiControllers.ServerInfo server, List<string> databaseNames, Guid multiDbTaskApiId, IDbAccessOptions options)
        {
            var databaseNamesAlreadyBackedUpOnGivenServer = await _readonlyRepo.GetDatabasesBackedUpForServer(options, server, multiDbTaskApiId);

            foreach(var dbNameToAdd in databaseNames)
            {
                if(databaseNamesAlreadyBackedUpOnGivenServer.Contains(dbNameToAdd, StringComparer.OrdinalIgnoreCase))
                {
                    throw new DatabaseAlreadyBackedUpException(server.Name, dbNameToAdd);
                }
            }            
        }
        
        /// <summary>
        /// Deletes a task on the backend and locally under the write lock and the semaphore, and
        /// refuses while it runs. The backend removal comes first. On a NotFound answer the local
        /// row is still deleted and MultiDbTaskNotFoundException is thrown; other backend errors
        /// propagate and keep the local row. Every failure is logged once and rethrown.
        /// </summary>
        public async Task DeleteMultiTask(long multiDbTaskLocalId, CancellationToken cancellationToken)
        {
            _logger.Info("{message}{multiDbTaskLocalId}", "Start deleting multi db task", multiDbTaskLocalId);

            _lockManager.EnterWriteLock();
            // Synchronous Wait on the semaphore, taken after the write lock; finally releases both
            // in reverse order.
            _addEditTaskSynchro.Wait();
            try
            {
                if(_multiDbRunnerProvider.IsMultiDbTaskRunningByLocalId(multiDbTaskLocalId))
                {
                    throw new TryingToDeleteTaskInProgressException(multiDbTaskLocalId);
                }

                var options = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();
                List<MultiDbTask> tasks = await _readonlyRepo.GetTasks(options, new List<long>() { multiDbTaskLocalId }, cancellationToken);
                MultiDbTask multiDbTask = tasks.FirstOrDefault();

                if(multiDbTask == null)
                {
                    // Guid.Empty because only the local id is known here.
                    throw new MultiDbTaskNotFoundException(Guid.Empty);
                }

                try
                {
                    await _backupTasksClient.RemoveBackupTasks(new List<Guid> { multiDbTask.ApiID }, cancellationToken);
                    await _mutliDbTasksRepository.DeleteMultiDbTask(options, multiDbTaskLocalId);
                }
                catch(BackendCommunicationException ex)
                {
                    if(ex.StatusCode != System.Net.HttpStatusCode.NotFound)
                    {
                        throw;
                    }

                    // The backend no longer has the task, so local cleanup still happens before
                    // reporting it as not found.
                    await _mutliDbTasksRepository.DeleteMultiDbTask(options, multiDbTaskLocalId);
                    throw new MultiDbTaskNotFoundException(multiDbTask.ApiID);
                }
            }
            catch(Exception ex)
            {
                _logger.Error(ex, "{message}", "Error - deleting multi db task");
                throw;
            }
            finally
            {
                _addEditTaskSynchro.Release();
                _lockManager.ExitWriteLock();
            }
        }

        /// <summary>
        /// Resolves the owning task from a backup task's remote id; no owner throws
        /// MultiDbTaskNotFoundException.
        /// </summary>
        public async Task DeleteBackupTask(long remoteBackupTaskId, CancellationToken cancellationToken)
        {
            _logger.Info("{message}{backupTaskId}", "Start deleting backup task", remoteBackupTaskId);

            var options = _dbOptionsProviderNewEachTimeNoTransaction.CreateOptions();
            long? multiDbTaskId = _databaseBackupManager.GetMultiDbTaskIdByBackupTaskRemoteId(remoteBackupTaskId);

            if(!multiDbTaskId.HasValue)
            {
                _logger.Error("{message}", "Error - multi db task not found");
                throw new MultiDbTaskNotFoundException(Guid.Empty);
            }

            MultiDbTask multiDbTask = await _readonlyRepo.GetTaskWithAllRelatedData(options, multiDbTaskId.Value, cancellationToken);

            // With one backup task or none left, the whole task is deleted through
            // DeleteMultiTask, with its lock and backend handling.
            if(multiDbTask.BackupTasks.Count <= 1)
            {
                await DeleteMultiTask(multiDbTaskId.Value, cancellationToken);
                return;
            }
        }

        /// <summary>
        /// Starts backups for the given local task ids and returns outcomes keyed by ApiID,
        /// defaulting to a MultiDb backup type. It fails at once when the user token is already
        /// cancelled. Tasks already running or waiting are dropped (suspended ones resumed), and
        /// the rest marked as waiting. Under the write lock the backend is told about the start,
        /// tasks unknown there are removed, and one run per remaining task is started. The waiting
        /// marks are released in finally.
        /// </summary>
        public async Task<ITasksRunResults> RunMultiDbBackup(IList<long> multiDbBackupLocalIds, CoreStructure.TaskScheduler.DBBackupOptions backupOptions = null)
        {
            backupOptions ??= new CoreStructure.TaskScheduler.DBBackupOptions{Type = CoreStructure.TaskScheduler.DBBackupOptions.DBBackupType.MultiDb};

            if(_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
            {
                throw new UploadCancelledByUserException();
            }

            multiDbBackupLocalIds = FilterTasksPossibleToRun(multiDbBackupLocalIds);
            
            // Registered before the lock is taken, so a second call arriving meanwhile sees these
            // ids as waiting and filters them out.
            _multiDbRunnerProvider.AddWaitingTasks(multiDbBackupLocalIds);
            var results = new TasksRunResult();

            // This early return skips the release in finally, which is harmless since an empty
            // list was registered.
            if(multiDbBackupLocalIds.Count == 0)
            {
                return results;
            }

            IList<Task> tasksToRun = new List<Task>();
            // Held until WhenAll returns, i.e. until every RunMultiDbTask call has returned. Task
            // control (read lock) and other run starts wait for it.
            _lockManager.EnterWriteLock();
            try
            {
                _service.CheckSmo();

                List<MultiDbTask> localTasks = await GetMultiDbTasksFromLocalDatabaseForIds(multiDbBackupLocalIds);
                Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response = await InformBackupTasksAboutStartOfBackup(localTasks);

                List<MultiDbTask> existingTasksToTryRun = await FilterExistingTasksToTryRun(response, results, localTasks);

                SetDefaultTempDirIfDoesNotExist();

                await TryToRunAllMultiDbTasks(backupOptions, existingTasksToTryRun, tasksToRun, response, results);

                await Task.WhenAll(tasksToRun);
            }
            finally
            {
                _lockManager.ExitWriteLock();

                _multiDbRunnerProvider.ReleaseWaitingTasks(multiDbBackupLocalIds);
            }

            return results;
        }

        /// <summary>
        /// Keeps ids that are neither running nor waiting. A busy id is dropped, and if its runner
        /// is suspended it is resumed through TaskControlAction instead. Example: a running,
        /// suspended id 7 is resumed and left out of the returned list.
        /// </summary>
        private IList<long> FilterTasksPossibleToRun(IList<long> multiDbBackupLocalIds)
        {
            IList<long> filteredTask = new List<long>();
            foreach(var multiDbBackupLocalId in multiDbBackupLocalIds)
            {
                if(!IsMultiDbTaskAlreadyRunning(multiDbBackupLocalId))
                {
                    filteredTask.Add(multiDbBackupLocalId);
                }
                else if(IsMultiDbTaskSuspended(multiDbBackupLocalId))
                {
                    TaskControlAction(multiDbBackupLocalId, CoreStructure.TaskControlAction.Resume);
                }
            }

            return filteredTask;
        }

        private async Task<List<MultiDbTask>> GetMultiDbTasksFromLocalDatabaseForIds(IList<long> multiDbBackupLocalIds)
        {
            return await _readonlyRepo.GetTasks(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), multiDbBackupLocalIds.ToList());
        }

        /// <summary>
        /// One backend call for all tasks. Its answer carries start info for each task and an error
        /// section with conflicts such as tasks not found.
        /// </summary>
        private async Task<Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse> InformBackupTasksAboutStartOfBackup(List<MultiDbTask> localTasks)
        {
            return await _backupTasksClient.StartDatabaseBackups(localTasks.Select(x => x.ApiID).ToList(), CancellationToken.None);
        }

        /// <summary>
        /// Removes locally every task the backend reports as missing, records those outcomes, and
        /// returns the local tasks without them.
        /// </summary>
        private async Task<List<MultiDbTask>> FilterExistingTasksToTryRun(Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response, TasksRunResult results, List<MultiDbTask> localTasks)
        {
            List<TaskRunInfo> infosNotFound = await HandleNotFoundMultiDbTasksIfNeeded(response, results);

            List<MultiDbTask> existingTasksToTryRun = GetExistingTasks(localTasks, infosNotFound);
            return existingTasksToTryRun;
        }

        /// <summary>
        /// Falls back to the logged-in user's dump directory when the configured temp directory
        /// does not exist, before any task starts.
        /// </summary>
        private void SetDefaultTempDirIfDoesNotExist()
        {
            if(Directory.Exists(_tempDirPathSetting.GetTempDirPath()))
            {
                return;
            }

            _tempDirPathSetting.ChangeTempDirPath(_loggedUserContext.DatabaseDumpTemporaryDir);
        }

        /// <summary>
        /// Conflicts without a task id get no entry in the results.
        /// </summary>
        private async Task<List<TaskRunInfo>> HandleNotFoundMultiDbTasksIfNeeded(Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response, TasksRunResult results)
        {
            List<TaskRunInfo> infosNotFound = await ManageStartBackupErrors(response.Error);
            foreach(var info in infosNotFound)
            {
                if(info.MultiTaskApiId.HasValue)
                {
                    results.AddInfo(info.MultiTaskApiId.Value, info.RunResult);
                }
            }

            return infosNotFound;
        }

        /// <summary>
        /// Drops only tasks with a TaskNotExistsOnCloudAnymore entry for their ApiID.
        /// ManageStartBackupErrors adds such an entry only after resolving a local id, so a task
        /// whose lookup failed stays in the list.
        /// </summary>
        private static List<MultiDbTask> GetExistingTasks(List<MultiDbTask> localTasks, List<TaskRunInfo> infosNotFound)
        {
            return localTasks.Where(multiDbTask => !infosNotFound.Any(info => info.RunResult == TRunResult.TaskNotExistsOnCloudAnymore &&
                                                                              (info.MultiTaskApiId.HasValue && info.MultiTaskApiId.Value == multiDbTask.ApiID))).ToList();
        }

        /// <summary>
        /// Starts each task's run on the thread pool and waits one second before the next, so the
        /// third task starts about two seconds after the first. The started tasks are collected for
        /// the caller's WhenAll.
        /// </summary>
        private async Task TryToRunAllMultiDbTasks(CoreStructure.TaskScheduler.DBBackupOptions backupOptions, List<MultiDbTask> existingTasksToTryRun, IList<Task> tasksToRun, Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response, TasksRunResult results)
        {
            foreach(long multiDbTaskLocalId in existingTasksToTryRun.Select(m => m.Id))
            {
                tasksToRun.Add(Task.Run(async() =>
                {
                    await RunMultiDbTask(backupOptions, response, results, multiDbTaskLocalId);
                }));

                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// Runs one task inside its own options and transaction. It loads the task, records a local
        /// occurrence, builds per-database state from the server, creates the monitor, registers a
        /// runner and sends a full state update. It then creates a cancellation token keyed by the
        /// task id and checks the server connection. Newly found databases are added when enabled,
        /// an empty task is filled from the backend, and the run manager takes over. An
        /// already-registered runner is a conflict; other failures close the run via
        /// MarkTaskAsFinished.
        /// </summary>
        private async Task RunMultiDbTask(CoreStructure.TaskScheduler.DBBackupOptions backupOptions,
                                          Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response,
                                          TasksRunResult results,
                                          long multiDbTaskLocalId)
        {
            IDbAccessOptions options = _dbOptionsProviderOneContextOneTransaction.CreateOptions();
            // Loaded before the try block, so a missing task throws out of this method instead of
            // being recorded in results.
            MultiDbTask multiDbTask = GetMultiDbTaskFromLocalDatabaseForId(multiDbTaskLocalId, options);
            MultiDatabaseBackupTaskStateMonitor monitor = null;
            MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceIdentity = null;
            try
            {
                _logger.Debug("{message} {multiDbBackupRemoteId}", "Multi database backup task run requested", multiDbTask.Id);

                Communication.BackupTasks.StartBackupTaskInfo startTaskInfo = GetStartBackupTaskInfoFromResponse(response, multiDbTask);

                // Stays null until this succeeds; MarkTaskAsFinished then skips the backend
                // completion for runs that never got an occurrence.
                multiDbTaskOccurrenceIdentity = await AddMultiDbTaskOccurrenceToLocalDatabase(multiDbTask, startTaskInfo, options);

                // Built from the backend's start info (task and backup ids), separate from the
                // stored occurrence identity above.
                MultiDbTaskOccurrenceIdentity backupRunIdentity = new MultiDbTaskOccurrenceIdentity(multiDbTask.Id, startTaskInfo.BackupTaskId, startTaskInfo.BackupId);

                using(IDbContextTransaction transaction = await options.GenerateTransaction(CancellationToken.None))
                {
                    // One state entry per existing backup task, indexed from 0 in task order.
                    IList<ExtendedBackupUpdatableProcessedInfo> state = await BuildBackupState(multiDbTask.BackupTasks.Select(x => x.BackupInfoIdOnServer).ToList());
                    monitor = CreateMultiDatabaseStateMonitor(backupRunIdentity, state, multiDbTask);

                    IMultiDbTaskRunner multiDbTaskRunner = _runManager.CreateNewMultiDbTaskRunner(multiDbTask, monitor);

                    monitor.StateChanged(new TriggerUpdateAction(UpdateType.SendAllItemsMajor));

                    var cancellationToken = CreateCancellationTokenForMultiDbTask(multiDbTask);                        

                    await CheckConnectionToServer(monitor, multiDbTask, startTaskInfo.BackupDate, cancellationToken);

                    // AddNewDatabasesToTask commits the transaction itself, as does
                    // SyncDatabasesFromBackendForEmptyTask once it gets past its early returns.
                    // StartMultiTask runs afterwards with the same options.
                    if(multiDbTask.Scope.AutomaticallyAddNewDatabases)
                    {
                        await AddNewDatabasesToTask(monitor, multiDbTask, options, backupRunIdentity, transaction, multiDbTaskRunner);
                    }

                    // Checked after discovery, so it applies only when discovery is disabled or
                    // added nothing.
                    if(!multiDbTask.BackupTasks.Any())
                    {
                        await SyncDatabasesFromBackendForEmptyTask(multiDbTask, options, transaction, multiDbTaskRunner, monitor);
                    }

                    await _runManager.StartMultiTask(multiDbTask, startTaskInfo, backupOptions, options, monitor);
                    _logger.Debug("{message} {multiDbBackupRemoteId}", "Multi database backup task run triggered", multiDbTask.Id);
                }

                results.AddInfo(multiDbTask.ApiID, TRunResult.TaskSuccessfulRunTriggered);
            }
            catch(MultiDatabaseTaskRunnerAlreadyRegisteredException ex)
            {
                // A MultiDatabaseTaskRunnerAlreadyRegisteredException from any step is reported as
                // an already-running conflict; the run is not closed through MarkTaskAsFinished.
                _logger.Warn(ex, "{message} {taskApiId}", "Error running multi db task", multiDbTask?.ApiID);
                results.AddInfo(multiDbTask.ApiID, TRunResult.FailedBackupConflictOccuredTaskAlreadyRunning);
            }
            catch(Exception ex)
            {
                // Any other failure closes the run: monitor items are reset and the result becomes
                // TaskRunFailed. If an occurrence exists, preflight failures are reported and the
                // backend is told the run completed with an error.
                _logger.Warn(ex, "{message} {taskApiId}", "Error running multi db task", multiDbTask?.ApiID);

                await MarkTaskAsFinished(
                    multiDbTask,
                    monitor,
                    results,
                    multiDbTaskOccurrenceIdentity,
                    DecideTaskLevelIssue(ex));
            }
            finally
            {
                // The token key is the local id as text, the same key
                // CreateCancellationTokenForMultiDbTask used.
                _workflowCancellation.EnsureCancellationTokenIsRemoved(multiDbTask?.Id.ToString());
            }
        }


        // Unwrap a DatabaseBackupException once so the issue reason comes from the original cause.
        private static TaskLevelBackupIssue DecideTaskLevelIssue(Exception exception)
        {
            // Only one level is unwrapped: a DatabaseBackupException wrapping X is classified by
            // X, while one without an inner exception is classified itself.
            Exception rootException = exception is MSSqlServerBackup.Workflow.Steps.DatabaseBackupException && exception.InnerException != null
                ? exception.InnerException
                : exception;

            return TaskLevelBackupIssue.Error(BackupExceptionHandler.DecideIssueReasonForException(rootException));
        }

        /// <summary>
        /// Eager-loads backup tasks, filter, both server-info kinds and the Postgres config on the
        /// run's shared context; First throws when the id is unknown.
        /// </summary>
        private MultiDbTask GetMultiDbTaskFromLocalDatabaseForId(long multiDbTaskLocalId, IDbAccessOptions options)
        {
            return GetContextFromOptions(options).MultiDbTasks.Include(x => x.BackupTasks).Include(x => x.Filter).Include(x => x.ServerInfoPostgres).Include(x => x.ServerInfoSqlServer).Include(x => x.PostgresConfig).First(x => x.Id == multiDbTaskLocalId);
        }

        /// <summary>
        /// Single throws when the backend answer has no entry, or more than one, for this task's
        /// ApiID. Inside RunMultiDbTask that becomes a failed run.
        /// </summary>
        private static Communication.BackupTasks.StartBackupTaskInfo GetStartBackupTaskInfoFromResponse(Communication.BackupTasks.StartBackupTaskInfoBackupTasksResponse response, MultiDbTask multiDbTask)
        {
            return response.Tasks.Single(x => x.BackupTaskId == multiDbTask.ApiID);
        }

        private async Task<MultiDbTaskOccurrenceIdentity> AddMultiDbTaskOccurrenceToLocalDatabase(MultiDbTask multiDbTask, Communication.BackupTasks.StartBackupTaskInfo startTaskInfo, IDbAccessOptions options)
        {
            return await _multiDbTaskOccurrencesRepository.AddMultiDbTaskOcurrence(multiDbTask, startTaskInfo.BackupId, options);
        }

        /// <summary>
        /// Fetches each backup task from the server in order and creates a state entry with a
        /// running index from startingIndex. Remote ids [11, 12] with startingIndex 3 get indexes 3
        /// and 4. This is how UpdateMonitorStateIfNeeded appends new databases after the existing
        /// ones.
        /// </summary>
        public async Task<IList<ExtendedBackupUpdatableProcessedInfo>> BuildBackupState(List<long> backupTaskRemoteIds, int startingIndex = 0)
        {
            var state = new List<ExtendedBackupUpdatableProcessedInfo>();
            foreach(long taskRemoteId in backupTaskRemoteIds)
            {
                BackupTasks backup = await _databaseBackupService.GetTaskFromServer(taskRemoteId);
                ExtendedBackupUpdatableProcessedInfo extendedBackupState = new ExtendedBackupUpdatableProcessedInfo(backup.BackupInfoIdOnServer, backup.DatabaseName, startingIndex, true, Item.ItemType.Database);
                startingIndex += 1;
                state.Add(extendedBackupState);
            }

            return state;
        }

        /// <summary>
        /// The monitor gets the task's schedule id, so SchedulesId must be set; .Value throws
        /// otherwise.
        /// </summary>
        private MultiDatabaseBackupTaskStateMonitor CreateMultiDatabaseStateMonitor(MultiDbTaskOccurrenceIdentity backupRunIdentity,
                                                                                    IList<ExtendedBackupUpdatableProcessedInfo> state,
                                                                                    MultiDbTask multiDbTask)
        {
            return new MultiDatabaseBackupTaskStateMonitor(new CoreStructure.MultiBackupTask.Model.TaskInformation(backupRunIdentity),
                                                           state, _dispatcher, _kafkaSender,
                                                           _scheduleService, _mapper, _dbOptionsProviderNewEachTimeNoTransaction,
                                                           multiDbTask.SchedulesId.Value, _logger, _readonlyRepo);
        }

        /// <summary>
        /// Asks the registered runner; FilterTasksPossibleToRun calls this only for ids already
        /// known as running or waiting.
        /// </summary>
        private bool IsMultiDbTaskSuspended(long multiDbBackupLocalId)
        {
            return _multiDbRunnerProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(multiDbBackupLocalId).IsSuspended;
        }

        /// <summary>
        /// Waiting counts as busy, which is how concurrent RunMultiDbBackup calls avoid starting
        /// the same task twice.
        /// </summary>
        private bool IsMultiDbTaskAlreadyRunning(long multiDbBackupLocalId)
        {
            return _multiDbRunnerProvider.IsMultiDbTaskRunningByLocalId(multiDbBackupLocalId) || _multiDbRunnerProvider.IsMultiDbTaskWaitingToRun(multiDbBackupLocalId);
        }

        /// <summary>
        /// Keyed by the local id as text, so at most one set of tokens exists per task key at a
        /// time.
        /// </summary>
        private CancellationToken CreateCancellationTokenForMultiDbTask(MultiDbTask task)
        {
            return _workflowCancellationCreateCancel.CreateTokensForKey(task.Id.ToString());
        }

        /// <summary>
        /// Closes a failed run. Each backup task's monitor state is reset by remote id, a full
        /// update sent, the monitor marked finished and the result set to TaskRunFailed. Only with
        /// a recorded occurrence does it go on to report preflight failures and complete the run on
        /// the backend. The monitor is null when the failure came before it was built.
        /// </summary>
        private async Task MarkTaskAsFinished(MultiDbTask task, MultiDatabaseBackupTaskStateMonitor monitor, TasksRunResult results, MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceIdentity, TaskLevelBackupIssue taskLevelIssue)
        {
            List<long> taskBackupRootIds = new List<long>();
            
            Dictionary<Guid, long> backupIdsBySyntheticTransferGroupId = new Dictionary<Guid, long>();
            foreach(BackupTasks backupTask in task.BackupTasks)
            {
                taskBackupRootIds.Add(backupTask.BackupInfoIdOnServer);

                // A new GUID is generated per backup as its map key, so keys never repeat and Add
                // does not throw.
                backupIdsBySyntheticTransferGroupId.Add(Guid.NewGuid(), backupTask.BackupInfoIdOnServer);

                monitor?.UpdateStateByRemoteId(new ExtendedBackupUpdatableProcessedInfo(backupTask.BackupInfoIdOnServer), backupTask.BackupInfoIdOnServer);
            }

            monitor?.StateChanged(new TriggerUpdateAction(UpdateType.SendAllItemsMajor));
            monitor?.SetStatusFinished();
            results.AddInfo(task.ApiID, TRunResult.TaskRunFailed);

            if(multiDbTaskOccurrenceIdentity == null)
            {
                return;
            }

            await ReportPreflightFailuresWithTimeout(backupIdsBySyntheticTransferGroupId, multiDbTaskOccurrenceIdentity);

            await InformMultiTaskFinished(multiDbTaskOccurrenceIdentity, task, monitor, taskBackupRootIds, taskLevelIssue);
        }

        /// <summary>
        /// Upper bound on how long a failed run waits for ReportPreflightFailuresInRsync.
        /// </summary>
        private static readonly TimeSpan SsnProbeTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Starts the report on the thread pool and waits for it or for 30 seconds, whichever ends
        /// first. On timeout a warning is logged and the report keeps running unobserved.
        /// Task.WhenAny does not rethrow, so a report failing within the window is not surfaced
        /// here either.
        /// </summary>
        private async Task ReportPreflightFailuresWithTimeout(IReadOnlyDictionary<Guid, long> backupIdsBySyntheticTransferGroupId,
                                                              MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceIdentity)
        {
            Task probe = Task.Run(() => _transferGroupRegistrationManager.ReportPreflightFailuresInRsync(
                                                                              backupIdsBySyntheticTransferGroupId,
                                                                              multiDbTaskOccurrenceIdentity.MultiDbBackupTaskOccurrenceApiId));

            Task finishedFirst = await Task.WhenAny(probe, Task.Delay(SsnProbeTimeout));

            if(finishedFirst != probe)
            {
                _logger.Warn("{message} {timeoutSeconds}",
                             "SSN probe for preflight failures did not finish in time, the run continues without waiting for it",
                             SsnProbeTimeout.TotalSeconds);
            }
        }

        /// <summary>
        /// Tells the run manager the task is done and marks the local occurrence Completed with
        /// outcome Error. It then completes the backup on the backend with that status, the task's
        /// Postgres settings when present, and per-root issues built from the monitor when there is
        /// one.
        /// </summary>
        private async Task InformMultiTaskFinished(MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceIdentity, MultiDbTask multiDbTask, MultiDatabaseBackupTaskStateMonitor monitor, IEnumerable<long> taskBackupRootIds, TaskLevelBackupIssue taskLevelIssue)
        {
            _runManager.InformMultiDbTaskFinished(multiDbTask);

            Status status = new Status(Status.StatusType.Completed, Status.StatusOutcome.Error);

            await _multiDbTaskOccurrencesRepository.UpdateMultiDbTaskOccurrence(status, multiDbTaskOccurrenceIdentity.MultiDbBackupTaskOccurrenceLocalId);

            PostgresConfigApiModel postgresConfig = null;
            if(multiDbTask.PostgresConfig != null)
                postgresConfig = new PostgresConfigApiModel
                {
                    Encoding = multiDbTask.PostgresConfig.Encoding,
                    Format = multiDbTask.PostgresConfig.Format,
                    PostgresBackupScope = multiDbTask.PostgresConfig.PostgresBackupScope,
                };

            await _backupTasksClient.CompleteDatabaseBackup(multiDbTaskOccurrenceIdentity, status, null, postgresConfig,
                                                            monitor != null ? BackupRootIssueFactory.Create(monitor, taskBackupRootIds, taskLevelIssue) : null);
        }

        /// <summary>
        /// Builds the additional backup data for this run's date and the connection info, then lets
        /// the checker test the connection. Progress is reported through the monitor, with the
        /// run's cancellation token.
        /// </summary>
        private async Task CheckConnectionToServer(MultiDatabaseBackupTaskStateMonitor monitor, MultiDbTask task, DateTime backupDate, CancellationToken cancellationToken)
        {
            MultiDbTaskAdditionalBackupData backupData = AdditionalBackupDataFactory.PopulateAdditionalBackupData(task, backupDate);
            
            ServerConnectionInfo serverConnectionInfo = CreateServerConnectionInfo(task);
            
            await _serverConnectionChecker.CheckConnection(serverConnectionInfo, backupData.ServerMultiTaskModel, backupData.PostgresConfig, monitor, cancellationToken);
        }

        /// <summary>
        /// Windows authentication connects by SQL Server name without a login; a stored credentials
        /// id then overrides that with a login-based connection. A Postgres task without a
        /// credentials id gets null.
        /// </summary>
        private ServerConnectionInfo CreateServerConnectionInfo(MultiDbTask task)
        {
            ServerConnectionInfo serverConnectionInfo = null;

            if(task.Authentication.Type == Interfaces.AuthenticationType.WindowsNT)
            {
                serverConnectionInfo = new ServerConnectionInfo(task.ServerInfoSqlServer.Name, task.Authentication.Type);
            }

            if(task.CredentialsId != null)
            {
                serverConnectionInfo = CreateDatabaseServerConnectionInfoWithCredentials(task);
            }

            return serverConnectionInfo;
        }

        /// <summary>
        /// SQL Server connects by server name and Postgres by address; any other authentication
        /// type returns null.
        /// </summary>
        private ServerConnectionInfo CreateDatabaseServerConnectionInfoWithCredentials(MultiDbTask task)
        {
            Credentials credentials = _credentialStore.TryFindCredentials((int)task.CredentialsId.Value);

            switch(task.Authentication.Type)
            {
                case(Interfaces.AuthenticationType.SqlServer):
                    return new ServerConnectionInfo(task.ServerInfoSqlServer.Name, task.Authentication.Type, credentials.User, credentials.Password);
                
                case(Interfaces.AuthenticationType.Postgres):
                    return new ServerConnectionInfo(task.ServerInfoPostgres.Address, task.Authentication.Type, credentials.User, credentials.Password);                    
            }

            return null;
        }

        /// <summary>
        /// Adds databases that appeared on the server since the task was set up; backend and local
        /// rows are updated under the semaphore. A feature-limit error becomes a warning or error
        /// on the monitor instead of failing the run. The transaction is committed either way. The
        /// new backups' remote ids are then appended to the monitor state and registered with the
        /// runner, and the monitor moves on to the checksum action.
        /// </summary>
        private async Task AddNewDatabasesToTask(MultiDatabaseBackupTaskStateMonitor monitor,  MultiDbTask task, IDbAccessOptions options, MultiDbTaskOccurrenceIdentity backupRunIdentity, IDbContextTransaction transaction, IMultiDbTaskRunner multiDbTaskRunner)
        {
            CheckingNewDatabasesToAddStarted action = new CheckingNewDatabasesToAddStarted(monitor.MultiTaskActionsItemId);
            monitor.StateChanged(action);
            // Counted before any change. It is both the index where new state entries start and
            // the test for warning versus error on a limit hit.
            int initialBackupTasksCount = task.BackupTasks.Count();

            var addedNewBackupTasksIds = new List<long>();
            await _addEditTaskSynchro.WaitAsync();
            try
            {
                addedNewBackupTasksIds = await UpdateMultiDbTaskWithMissingDatabasesFromServer(task, options);
            }
            catch(FeatureLimitReachedException)
            {
                HandleFeatureLimitException(monitor, backupRunIdentity, action, initialBackupTasksCount);
            }
            finally
            {
                _addEditTaskSynchro.Release();
            }

            await transaction.CommitAsync();
            List<long> newDbsBackupsRemoteIds = GetNewBackupTasksIds(addedNewBackupTasksIds);
            await UpdateMonitorStateIfNeeded(monitor, newDbsBackupsRemoteIds, initialBackupTasksCount);
            _multiDbRunnerProvider.RegisterAdditionalBackupRemoteIds(multiDbTaskRunner, newDbsBackupsRemoteIds);
            monitor.StateChanged(new NewActionStarted(CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName.ChecksumBackupDatabaseAction, monitor.MultiTaskActionsItemId));
        }

        /// <summary>
        /// Rebuilds backup tasks for a task with none locally, from the databases the backend lists
        /// for it (name to remote id). Nothing happens when the backend lists none or no server
        /// name can be found. For each database, a local backup task on the same server with the
        /// same name (case-insensitive) decides the outcome. Then the task links are updated, the
        /// transaction committed, and new entries added to the monitor and runner.
        /// </summary>
        private async Task SyncDatabasesFromBackendForEmptyTask(MultiDbTask multiDbTask,
                                                                IDbAccessOptions options,
                                                                IDbContextTransaction transaction,
                                                                IMultiDbTaskRunner multiDbTaskRunner,
                                                                MultiDatabaseBackupTaskStateMonitor monitor)
        {
            IDictionary<string, long> remoteDatabases = await _backupTasksClient.GetMultiDbTaskDatabases(multiDbTask.ApiID);

            if(!remoteDatabases.Any())
            {
                return;
            }

            // SQL Server name wins over the Postgres address, matching how
            // BuildAddBackupTaskRequest sets ServerName.
            string serverName = multiDbTask.ServerInfoSqlServer?.Name ?? multiDbTask.ServerInfoPostgres?.Address;

            if(string.IsNullOrEmpty(serverName))
            {
                _logger.Error("{message} {multiDbTaskApiId}",
                              "Cannot sync databases — multi-db task has no server info",
                              multiDbTask.ApiID);
                return;
            }

            var addedBackupTaskLocalIds = new List<long>();
            var addedBackupTaskRemoteIds = new List<long>();

            await _addEditTaskSynchro.WaitAsync();

            try
            {
                List<BackupTasks> existingTasks = _databaseBackupRepository.GetAllLocalTasks(options);

                foreach(KeyValuePair<string, long> database in remoteDatabases)
                {
                    BackupTasks duplicate = existingTasks.FirstOrDefault(
                        t => string.Equals(t.Server, serverName, StringComparison.OrdinalIgnoreCase)
                             && string.Equals(t.DatabaseName, database.Key, StringComparison.OrdinalIgnoreCase));

                    // Owned by another task (positive id different from this one): skipped so that
                    // task keeps the database.
                    if(duplicate != null && duplicate.MultiDbTaskId != null
                                         && duplicate.MultiDbTaskId > 0
                                         && duplicate.MultiDbTaskId != multiDbTask.Id)
                    {
                        _logger.Warn("{message} {server} {databaseName} {owningMultiDbTaskId}",
                                     "Skipping database — existing BackupTask belongs to another multi-db task",
                                     serverName, database.Key, duplicate.MultiDbTaskId);
                        continue;
                    }

                    // Already this task's, with the same remote id: reused as is.
                    if(duplicate != null && duplicate.MultiDbTaskId == multiDbTask.Id
                                         && duplicate.BackupInfoIdOnServer == database.Value)
                    {
                        addedBackupTaskLocalIds.Add(duplicate.Id);
                        addedBackupTaskRemoteIds.Add(database.Value);
                        continue;
                    }

                    // Any other match (no owner, or this task with a different remote id) is
                    // removed and recreated below with the backend's remote id.
                    if(duplicate != null)
                    {
                        _databaseBackupRepository.RemoveDbBackup(duplicate.Id, options);
                    }

                    var request = BuildAddBackupTaskRequest(multiDbTask, database.Key, remoteDatabases);
                    long? localId = _databaseBackupManager.AddBackupTask(request);

                    // A null id means nothing was added; that database is skipped and the rest
                    // continue.
                    if(localId == null)
                    {
                        _logger.Error("{message} {server} {databaseName} {remoteId}",
                                      "Failed to add backup task for synced database",
                                      serverName, database.Key, database.Value);
                        continue;
                    }

                    addedBackupTaskLocalIds.Add(localId.Value);
                    addedBackupTaskRemoteIds.Add(database.Value);
                }
            }
            finally
            {
                _addEditTaskSynchro.Release();
            }

            await UpdateMultiDbTaskInLocalDatabaseForNewDatabases(multiDbTask, options, addedBackupTaskLocalIds);

            await transaction.CommitAsync(CancellationToken.None);

            if(addedBackupTaskRemoteIds.Any())
            {
                IList<ExtendedBackupUpdatableProcessedInfo> stateAddedBackups = await BuildBackupState(addedBackupTaskRemoteIds);
                monitor.ExtendState(stateAddedBackups);
                _multiDbRunnerProvider.RegisterAdditionalBackupRemoteIds(multiDbTaskRunner, addedBackupTaskRemoteIds);
            }
        }

        /// <summary>
        /// Public entry used by AddNewDatabasesToTask. It lists the server's databases, registers
        /// missing user databases on the backend and locally, and links the new backup tasks to the
        /// task, returning their local ids.
        /// </summary>
        public async Task<List<long>> UpdateMultiDbTaskWithMissingDatabasesFromServer(MultiDbTask multiDbTask, IDbAccessOptions options)
        {
            ServerInformation allDatabasesOnTheServer = await GetAllDatabasesFromServer(multiDbTask);
            List<long> addedBackupTaskLocalIds = await UpdateMultiDbTaskOnBackendWithNewBackupTasksForNewDatabases(multiDbTask, allDatabasesOnTheServer);
            await UpdateMultiDbTaskInLocalDatabaseForNewDatabases(multiDbTask, options, addedBackupTaskLocalIds);
            
            return addedBackupTaskLocalIds;
        }

        /// <summary>
        /// SQL Server info wins when present, then Postgres, else an empty ServerInfo; Type is
        /// SqlServer only when SQL Server info exists. Credentials come from the store for SQL
        /// Server and Postgres authentication.
        /// </summary>
        private async Task<ServerInformation> GetAllDatabasesFromServer(MultiDbTask multiDbTask)
        {
            Credentials credentials = GetCredentialsForTask(multiDbTask);

            ServerInformation allDatabasesOnTheServer = await _service.GetDatabases(new ApiControllers.Requests.DatabaseListRequest()
            {
                Authentication = multiDbTask.Authentication.ToAPIAuthModel(credentials?.User, credentials?.Password),
                Server = multiDbTask.ServerInfoSqlServer != null ? multiDbTask.ServerInfoSqlServer.ToServerInfo() : multiDbTask.ServerInfoPostgres != null ? multiDbTask.ServerInfoPostgres.ToServerInfo() : new ApiControllers.ServerInfo(),
                Type = multiDbTask.ServerInfoSqlServer != null ? DbmsType.SqlServer : DbmsType.Postgres
            }, true);

            return allDatabasesOnTheServer;
        }

        /// <summary>
        /// Candidates are databases allowed by the task filter that are neither system databases
        /// nor covered by a backup task. When none qualify, the backend is not called and the
        /// returned list is empty.
        /// </summary>
        private async Task<List<long>> UpdateMultiDbTaskOnBackendWithNewBackupTasksForNewDatabases(MultiDbTask multiDbTask, ServerInformation allDatabasesOnTheServer)
        {
            List<DatabaseInfo> databasesWithoutBackupTask = FilterUserDatabasesWithoutBackupTask(allDatabasesOnTheServer,
                                                                                                 new FilterDatabaseBackup(multiDbTask.Filter));
            
            List<long> addedBackupTaskLocalIds = new List<long>();
            
            if(databasesWithoutBackupTask.Any())
            {
                IDictionary<string, long> databasesNamesWithRemoteId = await AddDatabasesToMultiDbTaskOnBackend(multiDbTask, databasesWithoutBackupTask);
                CreateBackupTaskInLocalDatabaseForDatabasesNames(multiDbTask, databasesWithoutBackupTask, databasesNamesWithRemoteId, addedBackupTaskLocalIds);
            }

            return addedBackupTaskLocalIds;
        }

        /// <summary>
        /// Sends the full name lists, new plus already covered, split into user and system
        /// databases; the answer maps names to remote ids.
        /// </summary>
        private async Task<IDictionary<string, long>> AddDatabasesToMultiDbTaskOnBackend(MultiDbTask multiDbTask,
                                                                                         List<DatabaseInfo> databasesWithoutBackupTask)
        {
            return await _backupTasksClient.AddDatabasesToMultiDbTask(multiDbTask.ApiID,
                                                                                                FetchUserDatabaseNames(multiDbTask, databasesWithoutBackupTask),
                                                                                                FetchSystemDatabasesNames(multiDbTask, databasesWithoutBackupTask));
        }

        /// <summary>
        /// System databases are excluded here, so every later step sees only user databases among
        /// the new ones.
        /// </summary>
        private static List<DatabaseInfo> FilterUserDatabasesWithoutBackupTask(ServerInformation allDatabasesOnTheServer,
                                                                               FilterDatabaseBackup filter)
        {
            return allDatabasesOnTheServer.Databases.Where(x => !x.HasBackupTask && filter.Allow(x.Name) && !x.IsSystemDatabase).ToList();
        }

        /// <summary>
        /// Relies on the backend answer containing every name. The dictionary lookup in
        /// BuildAddBackupTaskRequest throws KeyNotFoundException otherwise, and a null id from
        /// AddBackupTask throws at .Value.
        /// </summary>
        private void CreateBackupTaskInLocalDatabaseForDatabasesNames(MultiDbTask multiDbTask, List<DatabaseInfo> databasesWithoutBackupTask, IDictionary<string, long> databasesNamesWithRemoteId, List<long> addedBackupTaskLocalIds)
        {
            foreach(string databaseName in databasesWithoutBackupTask.Where(x => !x.IsSystemDatabase).Select(x => x.Name))
            {
                SingleDbBackupServiceModel request = BuildAddBackupTaskRequest(multiDbTask, databaseName, databasesNamesWithRemoteId);
                long? backupTaskId = _databaseBackupManager.AddBackupTask(request);

                addedBackupTaskLocalIds.Add(backupTaskId.Value);
            }
        }

        /// <summary>
        /// New backup tasks inherit schedule, encryption, authentication type and credentials id
        /// from the task, and always use package compression. The server name comes from SQL Server
        /// info or the Postgres address.
        /// </summary>
        private static SingleDbBackupServiceModel BuildAddBackupTaskRequest(MultiDbTask multiDbTask, string databaseName, IDictionary<string, long> databasesNamesWithRemoteId)
        {
            var request = new SingleDbBackupServiceModel(multiDbTask.SchedulesId.Value)
            {
                DatabaseName = databaseName,
                Encryption = multiDbTask.Encryption,
                PackagesCompression = true,
                RemoteId = databasesNamesWithRemoteId[databaseName],
                Authentication = new SingleDbBackupServiceModel.AuthenticationInfo
                {
                    AuthenticationType = multiDbTask.Authentication.Type,
                    CredentialsId = multiDbTask.CredentialsId
                },
                MultiDbTaskId = multiDbTask.Id
            };

            if(multiDbTask.ServerInfoSqlServer != null)
            {
                request.ServerName = multiDbTask.ServerInfoSqlServer.Name;
            }
            else if(multiDbTask.ServerInfoPostgres != null)
            {
                request.ServerName = multiDbTask.ServerInfoPostgres.Address;
            }

            return request;
        }

        /// <summary>
        /// Reloads the new backup tasks by local id, warns about ids that were not found, and links
        /// the rows that were found to the task.
        /// </summary>
        private async Task UpdateMultiDbTaskInLocalDatabaseForNewDatabases(MultiDbTask multiDbTask, IDbAccessOptions options, List<long> addedBackupTaskLocalIds)
        {
            List<BackupTasks> retrievedBackupTasks = GetCreatedBackupTasksFromLocalDatabase(options, addedBackupTaskLocalIds);
            LogMissingBackupTasksInLocalDatabase(retrievedBackupTasks, addedBackupTaskLocalIds);
            await _multiDbTaskRepository.UpdateMultiDbTask(options, multiDbTask, retrievedBackupTasks);
        }

        private List<BackupTasks> GetCreatedBackupTasksFromLocalDatabase(IDbAccessOptions options, List<long> addedBackupTaskLocalIds)
        {
            return _databaseBackupRepository.GetAllLocalTasks(options).Where(x => addedBackupTaskLocalIds.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Example: added [5, 6, 7] but found [5, 7] logs 6 as missing; the set difference is
        /// computed only when the counts differ.
        /// </summary>
        private void LogMissingBackupTasksInLocalDatabase(List<BackupTasks> retrievedBackupTasks, List<long> addedBackupTaskLocalIds)
        {
            ImmutableList<long> retrievedBackupTasksIds = retrievedBackupTasks.Select(x => x.Id).ToImmutableList();
            if(retrievedBackupTasksIds.Count != addedBackupTaskLocalIds.Count)
            {
                var backupIdsWhichWereNotFound = addedBackupTaskLocalIds.Except(retrievedBackupTasksIds);
                _logger.Warn("{message} {backupIdsWhichWereNotFound}", "backup tasks not found", backupIdsWhichWereNotFound);
            }
        }

        /// <summary>
        /// Example: new [c] with existing user tasks [a, b] gives [c, a, b]; Union already drops
        /// repeats.
        /// </summary>
        private static List<string> FetchUserDatabaseNames(MultiDbTask multiDbTask, List<DatabaseInfo> databasesWithoutBackupTask)
        {
            return databasesWithoutBackupTask.Where(x => !x.IsSystemDatabase).Select(x => x.Name)
                                             .Union(multiDbTask.BackupTasks.Where(x => !x.IsSystemDatabase).Select(x => x.DatabaseName).ToList()).Distinct().ToList();
        }

        /// <summary>
        /// The new databases come from FilterUserDatabasesWithoutBackupTask, which excludes system
        /// databases, so only the task's existing system databases end up here.
        /// </summary>
        private static List<string> FetchSystemDatabasesNames(MultiDbTask multiDbTask, List<DatabaseInfo> databasesWithoutBackupTask)
        {
            return databasesWithoutBackupTask.Where(x => x.IsSystemDatabase).Select(x => x.Name)
                                      .Union(multiDbTask.BackupTasks.Where(x => x.IsSystemDatabase).Select(x => x.DatabaseName)
                                                        .ToList()).Distinct().ToList();
        }

        /// <summary>
        /// A limit hit on a task that already has databases is a Warning, on an empty task an
        /// Error, both with reason DatabasesLimitReached. The monitor flag records that the limit
        /// was reached.
        /// </summary>
        private void HandleFeatureLimitException(MultiDatabaseBackupTaskStateMonitor monitor, MultiDbTaskOccurrenceIdentity backupRunIdentity,
                                                 CheckingNewDatabasesToAddStarted action, int initialBackupTasksCount)
        {
            action.SetState(initialBackupTasksCount > 0 ? new StatusOutcome(Status.StatusOutcome.Warning, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.DatabasesLimitReached)
                                : new StatusOutcome(Status.StatusOutcome.Error, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.DatabasesLimitReached));

            monitor.FeatureLimitReachedExceptionOccurred = true;

            _logger.Warn("{message} {multiDbTask.apiId}", "Adding new databases to multi db task when starting task - feature limit reached", backupRunIdentity.BackupTaskGuid);
            monitor.StateChanged(action);
        }

        /// <summary>
        /// New entries start after the existing ones: with 4 existing backup tasks and 2 new, they
        /// get indexes 4 and 5.
        /// </summary>
        private async Task UpdateMonitorStateIfNeeded(MultiDatabaseBackupTaskStateMonitor monitor, List<long> newDbsBackupsRemoteIds, int initialBackupTasksCount)
        {
            if(newDbsBackupsRemoteIds != null && newDbsBackupsRemoteIds.Any())
            {
                IList<ExtendedBackupUpdatableProcessedInfo> stateAddedBackups = await BuildBackupState(newDbsBackupsRemoteIds, initialBackupTasksCount);
                monitor.ExtendState(stateAddedBackups);
            }
        }

        /// <summary>
        /// Maps new local backup task ids to remote ids; RemoteId.Value throws for a task without
        /// one.
        /// </summary>
        private List<long> GetNewBackupTasksIds(List<long> addedNewBackupTasks)
        {
            return _databaseBackupManager.GetBackupTasks().Where(x => addedNewBackupTasks.Contains(x.BackupTaskId)).Select(x => x.RemoteId.Value).ToList();
        }

        /// <summary>
        /// Control actions take only the read lock, so they wait while a run start, delete or local
        /// update holds the write lock.
        /// </summary>
        public void TaskControlAction(long multiTaskLocalId, CoreStructure.TaskControlAction action)
        {
            _lockManager.EnterReadLock();
            try
            {
                _logger.Debug("{message} {multiTaskLocalId}", $"Multi database backup task {action} requested", multiTaskLocalId);
                _runManager.TaskControlAction(multiTaskLocalId, action);
                _logger.Debug("{message} {multiTaskLocalId}", $"Multi database backup task run {action} triggered", multiTaskLocalId);
            }
            finally
            {
                _lockManager.ExitReadLock();
            }
        }

        /// <summary>
        /// A running task is Suspended or Active per its runner. An idle task without occurrences
        /// is Pending. Otherwise the status is Completed with the outcome of the latest occurrence
        /// (highest Id), which also gives LastBackupTime. NextBackupTime comes from the schedule.
        /// </summary>
        private async Task<MajorState> GetMajorState(long multiDbTaskLocalId)
        {
            MultiDbTask task = await _readonlyRepo.GetTaskWithAllRelatedData(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), multiDbTaskLocalId);
            var lastOccurrence = task.Occurrences.OrderByDescending(x => x.Id).FirstOrDefault();
            
            Status status;
            if(_multiDbRunnerProvider.IsMultiDbTaskRunningByLocalId(multiDbTaskLocalId))
            {
                IMultiDbTaskRunner multiDbTaskRunner = _multiDbRunnerProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(multiDbTaskLocalId);
                status = multiDbTaskRunner.IsSuspended ? Status.SuspendStatus() : Status.ActiveStatus();
            }
            else
            {
                if(lastOccurrence == null)
                {
                    status = Status.PendingStatus();
                }
                else
                {
                    Status.StatusOutcome outcome = lastOccurrence.GetOutcomeForFinishedOccurrence(_logger);
                    status = Status.CompletedStatus(outcome);
                }
            }
            
            DateTime? nextBackupTime = _scheduleService.GetScheduleNextRunTime(task.SchedulesId);

            return new MajorState
            {
                Status = status,
                LastBackupTime = lastOccurrence?.StartTime,
                NextBackupTime = nextBackupTime
            };
        }

        /// <summary>
        /// Read-only listing under the read lock. Each task gets its major state and stored login,
        /// and then states may be overridden with the backend's view. GetMajorState reloads each
        /// task, so n tasks mean n further loads.
        /// </summary>
        public async Task<List<MultiDbTaskInformation>> GetMultiDbTasksRO(List<long> multiDbTaskIds = null)
        {
            _lockManager.EnterReadLock();
            try
            {
                List<MultiDbTask> tasks = await _readonlyRepo.GetTasksWithAllRelatedData(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), multiDbTaskIds);
                var tasksInformation = new List<MultiDbTaskInformation>(tasks.Count);
                foreach(MultiDbTask task in tasks)
                {
                    MajorState state = await GetMajorState(task.Id);
                    string login = GetCredentialsForTask(task)?.User;

                    tasksInformation.Add(new MultiDbTaskInformation(new MultiDatabaseBackup.MultiDbTaskReadModel(task), state, login));
                }

                await ApplyRemoteStatesOverride(tasksInformation);

                return tasksInformation;
            }
            finally
            {
                _lockManager.ExitReadLock();
            }
        }

        /// <summary>
        /// Only a remote state of type "NotStarted" (any letter case) changes anything: status
        /// becomes NotStarted, and LastBackupTime is replaced when it differs from the backend's
        /// value. Tasks missing from the backend map keep their local state, and a
        /// BackendCommunicationException leaves every state local.
        /// </summary>
        private async Task ApplyRemoteStatesOverride(List<MultiDbTaskInformation> tasksInformation)
        {
            try
            {
                var remoteStates = await _backupTasksClient.GetTasksStates();

                foreach(MultiDbTaskInformation info in tasksInformation)
                {
                    if(!remoteStates.TryGetValue(info.Task.ApiID, out var r))
                        continue; // no remote state found, leave local state as-is

                    bool shouldSetNotStarted = string.Equals(r.Type, "NotStarted", StringComparison.OrdinalIgnoreCase);
                    bool timeDiff = info.State.LastBackupTime != r.LastBackupTimeUtc;

                    if(shouldSetNotStarted)
                    {
                        _logger.Info("Override DB backup task ApiID={ApiID} Status: {OldStatus} -> NotStarted", info.Task.ApiID, info.State.Status.Type);
                        info.State.Status = Status.NotStartedStatus();

                        if(timeDiff)
                        {
                            _logger.Info("Override DB backup task ApiID={ApiID} LastBackupTime: {OldTime} -> {NewTime}", info.Task.ApiID, info.State.LastBackupTime?.ToString("o") ?? "null", r.LastBackupTimeUtc?.ToString("o") ?? "null");
                            info.State.LastBackupTime = r.LastBackupTimeUtc;
                        }
                    }
                }
            }
            catch(BackendCommunicationException ex)
            {
                _logger.Error(ex, "Failed to fetch task states from backend, returning local states without override");
            }
        }

        #region Credentials

        /// <summary>
        /// Decides credentials for an edit. For SQL Server or Postgres with neither login nor
        /// password sent, the current id is kept, unless the task used Windows authentication,
        /// which throws. With either sent, the missing part comes from stored credentials, a new
        /// entry is saved and the old id marked for deletion. So login "ops" alone keeps the old
        /// password. Windows authentication leaves both ids null.
        /// </summary>
        private ChangeCredentialInfo GetCredentialsUpdateInformation(UpdateMultiDbTaskAPIModel request, MultiDbTask task)
        {
            long? credentialsIdToSet = null;
            long? credentialsIdToRemove = null;

            if(request.Authentication.Type == Interfaces.AuthenticationType.SqlServer ||
               request.Authentication.Type == Interfaces.AuthenticationType.Postgres)
            {
                if(request.Authentication.Password == null && request.Authentication.Login == null)
                {
                    if(task.Authentication.Type == Interfaces.AuthenticationType.WindowsNT)
                    {
                        //nothing to set since no credentials found
                        throw new Exception("Cannot use previous authentication login/password,as it was used Windows Authentication before");
                    }

                    //no need to update
                    credentialsIdToSet = task.CredentialsId;
                }
                else
                {
                    // The whole store is loaded before the old entry is read.
                    _credentialStore.LoadAllCredentials();

                    long? oldCredentialsId = task.CredentialsId;
                    Credentials oldCredentials = GetCredentialsForTask(task);

                    string password = request.Authentication.Password ?? oldCredentials.Password;
                    string login = request.Authentication.Login ?? oldCredentials.User;

                    var newCredential = new OrdinaryCredentials(login, password);
                    credentialsIdToSet = _credentialStore.SaveCredential(newCredential);

                    credentialsIdToRemove = oldCredentialsId;
                }
            }

            return new ChangeCredentialInfo(credentialsIdToSet, credentialsIdToRemove);
        }

        /// <summary>
        /// Only SQL Server and Postgres tasks have stored credentials; other types get null. For
        /// those two types CredentialsId.Value throws when no id is set.
        /// </summary>
        private Credentials GetCredentialsForTask(MultiDbTask task)
        {
            if(task.Authentication.Type == Interfaces.AuthenticationType.SqlServer ||
               task.Authentication.Type == Interfaces.AuthenticationType.Postgres)
            {
                return _credentialStore.TryFindCredentials((int)task.CredentialsId.Value);
            }

            return null;
        }

        /// <summary>
        /// Result pair of GetCredentialsUpdateInformation: the id to store on the task and the id
        /// to delete once the local update has succeeded.
        /// </summary>
        private class ChangeCredentialInfo
        {
            public readonly long? CredentialsIdToSet;
            public readonly long? CredentialsIdToRemove;

            public ChangeCredentialInfo(long? credentialsIdToSet, long? credentialsIdToRemove)
            {
                CredentialsIdToSet = credentialsIdToSet;
                CredentialsIdToRemove = credentialsIdToRemove;
            }
        }

        #endregion

        /// <summary>
        /// Each ItemNotFound conflict's backend id is mapped to a local id, recorded as
        /// TaskNotExistsOnCloudAnymore, and the local task deleted. Failures are logged and the
        /// next conflict handled. If the mapping fails, no result is recorded for that task; if
        /// only the delete fails, the result stays recorded.
        /// </summary>
        private async Task<List<TaskRunInfo>> ManageStartBackupErrors(Communication.BackupTasks.StartBackupTaskResponseError error)
        {
            List<Communication.BackupTasks.StartBackupTaskResponseError.ErrorParams.Conflict>? conflicts = error?.Params?.Conflicts;

            List<TaskRunInfo> infosNotFound = new List<TaskRunInfo>();

            if(conflicts != null)
            {
                foreach(var conflict in conflicts)
                {
                    if(conflict.Reason == Communication.BackupTasks.StartBackupTaskResponseError.Reason.ItemNotFound)
                    {
                        try
                        {
                            long taskToRemoveId = await _mapper.GetTaskLocalId(conflict.TaskId);
                            infosNotFound.Add(new TaskRunInfo(conflict.TaskId, TRunResult.TaskNotExistsOnCloudAnymore));

                            _logger.Info("{message} {taskApiId} {taskLocalId}", "Removing backup task as it's not present in backend", conflict.TaskId, taskToRemoveId);
                            await _mutliDbTasksRepository.DeleteMultiDbTask(_dbOptionsProviderNewEachTimeNoTransaction.CreateOptions(), taskToRemoveId);
                        }
                        catch(Exception ex)
                        {
                            _logger.Warn(ex, "{message} {taskApiId}", "Error when removing db task from local databas", conflict.TaskId);
                        }
                    }
                }
            }

            return infosNotFound;
        }

        /// <summary>
        /// The as cast yields null when the context is not a SynchEntitiesDbContext.
        /// </summary>
        private SynchEntitiesDbContext GetContextFromOptions(IDbAccessOptions options)
        {
            return options.GetContext() as SynchEntitiesDbContext;
        }

        /// <summary>
        /// No task with the name passes. When adding (no current id), any match throws. When
        /// updating, a match passes only if it is the task being edited, so saving a task under its
        /// own name works.
        /// </summary>
        private async Task ValidateTaskNameUniqueAsync(string taskName, Guid? currentTaskId = null)
        {
            var existingTask = await _readonlyRepo.GetTaskByNameAsync(taskName);

            if(existingTask == null)
                return;
            
            if(!currentTaskId.HasValue || existingTask.ApiID != currentTaskId.Value)
            {
                throw new TaskNameAlreadyExistsException();
            }
        }

        /// <summary>
        /// Replaces each of / ? : | " \ &lt; &gt; with an underscore, so "Db:Main/Nightly" becomes
        /// "Db_Main_Nightly".
        /// </summary>
        private string SanitizeTaskName(string taskName)
        {
            var forbiddenPathChars = @"[/?:|""\\<>]";
            var sanitizedTaskName = Regex.Replace(taskName, forbiddenPathChars, "_");

            return sanitizedTaskName;
        }
    }
}
