/*
 * Creates, updates, removes and reads multi-file backup tasks, both local-file and
 * network-location ones, runs a backup for one task, and passes pause, resume, cancel and repeat
 * requests on to the control manager. Each add or update calls the backend client first, then
 * writes the local repository, then hands the parameters to FileBackupsDirector, so the backend
 * response feeds the local record. A run goes from PerformFileBackup to CreateFileBackupStructure
 * (start occurrence, backend start, diff search, diff upload in packages via SendBackupDiffs),
 * then to RegisterUploadTasksAndSendFiles (match upload locations to upload tasks and execute
 * them), and ends by reporting completion to the backend. Run state is shared through the monitor
 * provider and the transfer-group provider, keyed by task and root ids, and PerformFileBackup's
 * finally blocks remove those entries when the run ends. Many stage errors are logged and recorded
 * as Error outcomes, while PerformFileBackup itself rethrows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using static ApiControllers.Status;
using BaseStructures;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using Communication.BackupTasks.Models.MultiFileTask;
using Communication.BackupTasks.Models.StartFileTask;
using Communication.Helper;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.FileBackup;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Exceptions;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.NetworkBackupErrorLimiter;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using HighLevel.Managers.Exceptions;
using GarraNia.Models;
using GarraNia.Paths;
using Microsoft.EntityFrameworkCore.Internal;
using MSSqlServerBackup;
using MSSqlServerBackup.Services;
using Newtonsoft.Json;
using NLog;
using Polly;
using RsyncCommunication;
using RsyncCommunication.Exceptions;
using Schedules.Enums;
using SynchDb;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models;
using FileBackup.Mappers;
using Helpers;
using STask = System.Threading.Tasks.Task;
using Synchronization;
using Synchronization.Interfaces;
using Synchronization.Providers;
using TransferGroupsComponents;
using Unity;
using TransferGroupOutcome = CoreStructure.TransferTasksManagement.TransferGroupOutcome;
using StatusOutcome = ApiControllers.Status.StatusOutcome;
using ScheduleNotFoundException = CoreStructure.Communication.ScheduleNotFoundException;

namespace HighLevel.Managers.FilesBackupsServices
{
    /// <summary>
    /// Implements IBackupsManager. Every field is readonly and set in the constructor, so the
    /// service keeps no per-run state itself; anything about a running backup lives in the monitor
    /// and transfer-group providers.
    /// </summary>
    public class FileBackupService : IBackupsManager
    {
        #region Internal fields
        /// <summary>
        /// Supplies the logger and the user auth token; that token's cancellation flag is checked
        /// at several points of a run to stop it early.
        /// </summary>
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ISynchronizationManager _synchronizationManager;
        private readonly FileBackupsDirector _fileBackupsDirector;
        private readonly IScheduleService _scheduleService;
        private readonly ILogger _logger;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly ITaskMapper _taskMapper;
        private readonly ICredentialsStore _credentialsStore;
        /// <summary>
        /// Keyed by local multi-file task id. The presence of a monitor is treated as "a run is
        /// active": it decides status in GetMajorStateForMultiFileTask and makes PerformFileBackup
        /// return early.
        /// </summary>
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
        private readonly IFileBackupIdMapper _fileBackupIdMapper;
        /// <summary>
        /// Injected under the "NewEachTimeNoTransaction" registration name; CreateOptions is called
        /// at the start of most operations and the result is passed to repository calls.
        /// </summary>
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IMultiFileTaskRepository _multiFileTaskRepository;
        private readonly IMultiFileTaskOccurrencesRepository _multiFileTaskOccurrencesRepository;
        private readonly IFiltersRepository _filtersRepository;
        private readonly ISchedulesRepositoryFacade _schedulesFacade;
        private readonly ITransferTasksManager _tasksManager;
        /// <summary>
        /// Holds transfer groups looked up by root remote id or root DatabaseID; PerformFileBackup
        /// removes them after each run.
        /// </summary>
        private readonly IFileBackupTransferGroupProvider _fileBackupTransferGroupProvider;
        /// <summary>
        /// Used with a null-conditional call, so the service works when no limiter is provided.
        /// </summary>
        private readonly INetworkBackupErrorLimiter _networkBackupErrorLimiter;
        private readonly IScheduleHelper _scheduleHelper;
        private readonly IFileBackupControlManager _fileBackupControlManager;
        #endregion Internal fields

        /// <summary>
        /// Only stores dependencies; the logger is taken from the user context's GetLogger rather
        /// than injected directly.
        /// </summary>
        public FileBackupService(ILoggedUserContext loggedUserContext, ISynchronizationDatabase synchronizationDatabase, FileBackupsDirector fileBackupsDirector, ISynchronizationManager synchronizationManager, IScheduleService scheduleService, IBackupTasksClient backupTasksClient, ITaskMapper taskMapper, ICredentialsStore credentialsStore, IFileBackupMonitorProvider fileBackupMonitorProvider, IFileBackupIdMapper fileBackupIdMapper, [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider, IMultiFileTaskRepository multiFileTaskRepository, IFiltersRepository filtersRepository, ITransferTasksManager tasksManager, IFileBackupTransferGroupProvider fileBackupTransferGroupProvider, INetworkBackupErrorLimiter networkBackupErrorLimiter, IMultiFileTaskOccurrencesRepository multiFileTaskOccurrencesRepository, ISchedulesRepositoryFacade schedulesFacade, IScheduleHelper scheduleHelper, IFileBackupControlManager fileBackupControlManager)
        {
            _loggedUserContext = loggedUserContext;
            _synchronizationDatabase = synchronizationDatabase;
            _fileBackupsDirector = fileBackupsDirector;
            _synchronizationManager = synchronizationManager;
            _scheduleService = scheduleService;
            _logger = _loggedUserContext.GetLogger();
            _backupTasksClient = backupTasksClient;
            _taskMapper = taskMapper;
            _credentialsStore = credentialsStore;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
            _fileBackupTransferGroupProvider = fileBackupTransferGroupProvider;
            _fileBackupIdMapper = fileBackupIdMapper;
            _dbOptionsProvider = dbOptionsProvider;
            _multiFileTaskRepository = multiFileTaskRepository;
            _tasksManager = tasksManager;
            _networkBackupErrorLimiter = networkBackupErrorLimiter;
            _multiFileTaskOccurrencesRepository = multiFileTaskOccurrencesRepository;
            _filtersRepository = filtersRepository;
            _schedulesFacade = schedulesFacade;
            _scheduleHelper = scheduleHelper;
            _fileBackupControlManager = fileBackupControlManager;
        }
        /// <summary>
        /// Maps a stored task to the API model and computes its major state; for network-location
        /// tasks that have a CredentialsId it also attaches the user and password read from the
        /// credentials store.
        /// </summary>
        private FileBackupApiGetModel CreateGetResponse(MultiFileTask multiFileTask)
        {
            // Every SpecificType other than LocalFile is reported as NetworkLocation.
            var backupSubtype = multiFileTask.SpecificType == FileTaskTypeEnum.LocalFile
                ? BackupSubtypeEnum.LocalFile
                : BackupSubtypeEnum.NetworkLocation;
            var fileBackupMapped = multiFileTask.ToApiModel(backupSubtype);
            fileBackupMapped.State = GetMajorStateForMultiFileTask(multiFileTask);
            
            // Local-file tasks, and network tasks saved without credentials, return with no
            // Authentication set.
            if (backupSubtype != BackupSubtypeEnum.NetworkLocation || !multiFileTask.CredentialsId.HasValue) 
                return fileBackupMapped;
            
            // The stored credential is cast to OrdinaryCredentials to read User and Password.
            var credentials = (OrdinaryCredentials)_credentialsStore.TryFindCredentials(multiFileTask.CredentialsId.Value);
            fileBackupMapped.Authentication = new NetworkAuthentication(credentials.User, credentials.Password);
            
            return fileBackupMapped;
        }

        /// <summary>
        /// Looks a task up by its remote API id together with related data; a missing task becomes
        /// NotFoundException. No remote state override is applied here, unlike GetFileBackups.
        /// </summary>
        public async Task<FileBackupApiGetModel> GetFileBackup(Guid backupId)
        {
            var dbOptions = _dbOptionsProvider.CreateOptions();
            var multiFileTask = await _multiFileTaskRepository.GetFileTaskWithRelatedDataByRemoteId(backupId, dbOptions);
            
            return multiFileTask != null 
                ? CreateGetResponse(multiFileTask) 
                : throw new NotFoundException();
        }

        /// <summary>
        /// Loads tasks with related data, maps each through CreateGetResponse, then lets the
        /// backend's reported states override local ones before returning.
        /// </summary>
        public async Task<List<FileBackupApiGetModel>> GetFileBackups(IDbAccessOptions options = null)
        {
            var dbOptions = _dbOptionsProvider.CreateOptions();
            var multiFileTasks = await _multiFileTaskRepository.GetFileTasksWithRelatedData(null, dbOptions);
            var models = multiFileTasks.Select(CreateGetResponse).ToList();
            
            await ApplyRemoteStatesOverride(models);
            
            return models;
        }
        
        /// <summary>
        /// Only a backend state of type NotStarted (compared case-insensitively) changes a model:
        /// its Status becomes NotStarted and, if the backend's last backup time differs,
        /// LastBackupTime is replaced too. Models missing from the backend dictionary, or with any
        /// other remote type, keep their local state. A BackendCommunicationException is logged and
        /// the local states stay as they are, so listing still works when the backend is
        /// unreachable.
        /// </summary>
        private async Task ApplyRemoteStatesOverride(List<FileBackupApiGetModel> models)
        {
            try
            {
                // Keyed by task API id, matched against each model's Id below.
                var remoteStates = await _backupTasksClient.GetTasksStates();
                foreach (var model in models)
                {
                    if (!remoteStates.TryGetValue(model.Id, out var remoteState)) 
                        continue;
                    
                    var shouldSetNotStarted = string.Equals(remoteState.Type, "NotStarted", StringComparison.OrdinalIgnoreCase);
                    // Both sides are nullable, so null on both counts as equal and null against a
                    // value counts as different.
                    var timeDiff = model.State.LastBackupTime != remoteState.LastBackupTimeUtc;

                    if (shouldSetNotStarted)
                    {
                        _logger.Info("Override DB backup task ApiID={ApiID} Status: {OldStatus} -> NotStarted", 
                            model.Id, 
                            model.State.Status.Type);
                        
                        model.State.Status = NotStartedStatus();
                        
                        // The time is synced only together with a NotStarted override; a differing
                        // time on its own changes nothing.
                        if (timeDiff)
                        {
                            _logger.Info("Override DB backup task ApiID={ApiID} LastBackupTime: {OldTime} -> {NewTime}", 
                                model.Id, 
                                model.State.LastBackupTime?.ToString("o") ?? "null", 
                                remoteState.LastBackupTimeUtc?.ToString("o") ?? "null");
                            
                            model.State.LastBackupTime = remoteState.LastBackupTimeUtc;
                        }
                    }
                }
            }
            catch (BackendCommunicationException ex)
            {
                _logger.Error(ex, "BackendCommunicationError: Failed to fetch task states from backend, returning local states without override");
            }
        }
        
        /// <summary>
        /// Status comes from the live monitor when one exists (Suspended or Active), otherwise from
        /// the latest occurrence of each root. LastBackupTime is the start time of the newest
        /// occurrence across all roots, and NextBackupTime comes from the task's schedule.
        /// </summary>
        private MajorState GetMajorStateForMultiFileTask(MultiFileTask multiFileTask)
        {
            Status status;

            var dbOptions = _dbOptionsProvider.CreateOptions();
            var nextTime = _scheduleService.GetScheduleNextRunTime(multiFileTask.SchedulesId);
            var occurrence = _synchronizationDatabase.GetNewestBackupOccurenceByBackupIds(
                multiFileTask.RootNodes.Select(x => x.DatabaseID).ToList(),
                dbOptions,
                TransferGroupType.FileBackup);

            // A registered monitor is taken as a running backup, so stored occurrences are not
            // used for status.
            if (_fileBackupMonitorProvider.GetMonitor(multiFileTask.Id) is { } monitor)
            {
                // The monitor's IsSuspended flag is set by PauseOrResumeTransfer.
                status = monitor.IsSuspended ? SuspendStatus() : ActiveStatus();
            }
            else
            {
                #region Проверка статуса создания бэкапа
                // Roots are walked in order. A root with no occurrence sets Pending and moves on;
                // while no Success has been seen, a root with an occurrence sets Completed with
                // its outcome; an Error outcome stops the walk. Examples: [Success, no occurrence]
                // ends Pending; [Success, Error] ends Completed(Success) because Success blocks
                // later overwrites; [no occurrence, Success] ends Completed(Success).
                bool isAnyActive = false;
                StatusOutcome outcome;
                IBackupOccurence previousOccurence;
                status = PendingStatus();

                foreach (var root in multiFileTask.RootNodes)
                {
                    previousOccurence = null;

                    // Roots without a DatabaseID have no occurrences to read and count as Pending.
                    if (root.DatabaseID != null)
                        previousOccurence = _synchronizationDatabase
                            .GetBackupOccurencesByBackupId(root.DatabaseID.Value, dbOptions, TransferGroupType.FileBackup)
                            .OrderBy(x => x.EndTime)
                            .LastOrDefault();

                    if (previousOccurence == null)
                    {
                        status = PendingStatus();
                        continue;
                    }

                    // Converts the stored transfer-group outcome to the API status outcome.
                    outcome = FromTransferGroupOutcome(previousOccurence.Outcome);

                    if (!isAnyActive)
                        status = CompletedStatus(outcome);

                    if (outcome == StatusOutcome.Error)
                        break;

                    if (outcome == StatusOutcome.Success)
                        isAnyActive = true;
                }
                #endregion
            }

            // occurrence is null when no root has any occurrence, which gives a null
            // LastBackupTime.
            return new MajorState { Status = status, LastBackupTime = occurrence?.StartTime, NextBackupTime = nextTime };
        }

        #region Add Task
        /// <summary>
        /// Order of steps: resolve the local schedule id, check that the name is unique, create the
        /// task on the backend, store the filter, insert the local record, then register tasks with
        /// the director. The backend response's SyncFiles feed both the backup parameters and the
        /// local record.
        /// </summary>
        public async Task<FileBackupApiGetModel> AddFileBackup(AddFileBackupApiModel apiRequest)
        {
            MultiFileTask multiFileTask = null;
            // Created outside the try so the catch can pass the same options to the cleanup.
            var dbOptions = _dbOptionsProvider.CreateOptions();

            try
            {
                // ScheduleId must be set; reading Value on a null nullable throws
                // InvalidOperationException, which the catch then sees with no local record.
                var scheduleId = _schedulesFacade.GetFileScheduleIdByApiId(apiRequest.ScheduleSettings.ScheduleId!.Value, dbOptions);
                // Runs before the backend call, so a duplicate name never reaches the backend.
                await ValidateTaskNameUniqueAsync(apiRequest.Name);
                var request = new AddFileBackupRequest(apiRequest, scheduleId.Value);

                // If the backend reports the schedule as deleted, the helper calls the second
                // lambda with a new schedule id. That lambda also writes the id onto apiRequest
                // before retrying, so ToApiGetModel below reports the new id.
                var multiFileTaskResponse = await _scheduleHelper.RecreateScheduleIfDeleted(
                    () => _backupTasksClient.AddFileBackupTask(apiRequest, CancellationToken.None),
                    apiRequest.ScheduleSettings.ScheduleId.Value,
                    ScheduleType.FileSchedule,
                    newScheduleId =>
                    {
                        apiRequest.ScheduleSettings.ScheduleId = newScheduleId;
                        return _backupTasksClient.AddFileBackupTask(apiRequest, CancellationToken.None);
                    });

                // The filter is saved locally only after the backend call succeeded.
                if (apiRequest.Filter is not null)
                    request.FilterId = _filtersRepository.AddFileBackupFilter(request.Filter);

                var filesBackupParams = new NewFilesBackupParams
                {
                    CompressPackages = request.Compression,
                    EncryptionType = request.Encryption ? EncryptionType.Aes256 : EncryptionType.NoEncryption,
                    FilterId = request.FilterId,
                    ForceVSS = false,
                    ScheduleId = request.ScheduleId,
                    Filter = request.Filter,
                    SyncFiles = multiFileTaskResponse.SyncFiles,
                };

                // multiFileTask is assigned here so the catch can tell whether a local record
                // exists to clean up.
                multiFileTask = await _multiFileTaskRepository.InsertMultiFileTask(dbOptions, new MultiFileTaskDataModel(
                    multiFileTaskResponse,
                    apiRequest,
                    scheduleId,
                    request.FilterId));

                // Registration with the director is the last step; if it throws, the inserted
                // record may be removed by the catch.
                _fileBackupsDirector.AddFilesBackupTasks(request, multiFileTask.Id, filesBackupParams);

                return multiFileTaskResponse.ToApiGetModel(apiRequest);
            }
            catch (Exception ex)
            {
                // The handler removes the record only if it was inserted but has no root nodes;
                // the original exception is always rethrown afterwards.
                await HandleAddMultiFileTaskException(ex, multiFileTask, dbOptions);
                throw;
            }
        }

        /// <summary>
        /// Same backend-then-local order as AddFileBackup, but it updates instead of inserting. For
        /// a Paths scope it then disables roots that the updated task no longer covers. A
        /// FileAlreadyExistsException from any step becomes FileExistInCloudException carrying the
        /// target parent's file id.
        /// </summary>
        public async Task<FileBackupApiGetModel> UpdateFileBackup(AddFileBackupApiModel apiRequest, Guid multiFileTaskId)
        {
            try
            {
                var dbOptions = _dbOptionsProvider.CreateOptions();
                var scheduleId = _schedulesFacade.GetFileScheduleIdByApiId(apiRequest.ScheduleSettings.ScheduleId!.Value, dbOptions);
                // Passing the task's own id lets it keep its current name.
                await ValidateTaskNameUniqueAsync(apiRequest.Name, multiFileTaskId);
                var request = new AddFileBackupRequest(apiRequest, scheduleId.Value);

                var multiFileTaskResponse = await _scheduleHelper.RecreateScheduleIfDeleted(
                    () => _backupTasksClient.UpdateFileBackupTask(multiFileTaskId, apiRequest, CancellationToken.None),
                    apiRequest.ScheduleSettings.ScheduleId.Value,
                    ScheduleType.FileSchedule,
                    newScheduleId =>
                    {
                        apiRequest.ScheduleSettings.ScheduleId = newScheduleId;
                        return _backupTasksClient.UpdateFileBackupTask(multiFileTaskId, apiRequest, CancellationToken.None);
                    });
                
                // No new filter row is inserted here, unlike AddFileBackup; FilterId is whatever
                // the request carries, while Filter comes from apiRequest.
                var filesBackupParams = new NewFilesBackupParams
                {
                    CompressPackages = request.Compression,
                    EncryptionType = request.Encryption ? EncryptionType.Aes256 : EncryptionType.NoEncryption,
                    FilterId = request.FilterId,
                    ForceVSS = false,
                    ScheduleId = request.ScheduleId,
                    Filter = apiRequest.Filter,
                    SyncFiles = multiFileTaskResponse.SyncFiles,
                };
                
                var multiFileTask = await _multiFileTaskRepository.UpdateMultiFileTask(dbOptions, new MultiFileTaskDataModel(
                    multiFileTaskResponse,
                    apiRequest,
                    scheduleId));

                // The director updates its tasks before roots are removed, so removal works on the
                // state that is already updated.
                await _fileBackupsDirector.UpdateFilesBackupTasks(request, multiFileTask.Id, filesBackupParams);

                // Non-Paths scopes return here without any root cleanup.
                if (apiRequest.Scope.ScopeType != Helpers.Enums.ScopeType.Paths)
                    return multiFileTaskResponse.ToApiGetModel(apiRequest);

                // Compares the stored roots with the new data model; the returned local ids are
                // disabled one by one below.
                var localBackupIdsToRemove = await _multiFileTaskRepository
                    .GetRootNodeIdsToRemove(dbOptions, new MultiFileTaskDataModel(
                        multiFileTaskResponse,
                        apiRequest,
                        scheduleId,
                        request.FilterId
                    ));

                foreach (var localBackupIdToRemove in localBackupIdsToRemove)
                {
                    try
                    {
                        // Each failure is logged and skipped, so one bad root does not stop the
                        // others.
                        _fileBackupsDirector.DisableRootBackupById(localBackupIdToRemove, dbOptions);
                    }
                    catch (Exception ex)
                    {
                        LogErrorMessage(ex, "Error while removing file backup root", multiFileTask.ApiID);
                    }
                }
                
                return multiFileTaskResponse.ToApiGetModel(apiRequest);
            }
            catch (FileAlreadyExistsException e)
            {
                throw new FileExistInCloudException(apiRequest.Target.Parent.FileId, string.Empty, e);
            }
        }

        /// <summary>
        /// Removes by local ids; isTaskCleanerDelete is passed unchanged to the director.
        /// </summary>
        public async Task RemoveFileBackup(List<long> localBackupIds, bool isTaskCleanerDelete = false) =>
            await _fileBackupsDirector.DisableBackup(localBackupIds, isTaskCleanerDelete);
        /// <summary>
        /// Turns remote ids into local ids, blocking on each repository call with .Result, and
        /// drops ids that have no local task before disabling the rest.
        /// </summary>
        public async Task RemoveFileBackup(List<Guid> remoteBackupIds)
        {
            var localBackupIds = remoteBackupIds
                .Select(remoteId => _multiFileTaskRepository.GetFileTaskByRemoteId(remoteId, null).Result)
                .Where(x => x != null)
                .Select(multiFileTask => multiFileTask.Id).ToList();
            
            await _fileBackupsDirector.DisableBackup(localBackupIds);
        }


        #endregion Add Task

        /// <summary>
        /// Runs one multi-file task from start to end and records a per-task result in result. It
        /// throws UploadCancelledByUserException if the user token is already cancelled, and
        /// returns without action if a monitor for the task already exists or cancellation arrives
        /// just after loading.
        /// </summary>
        public async Task PerformFileBackup(long multiFileTaskId, TasksRunResult result)
        {
            if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                throw new UploadCancelledByUserException();

            // Single requires exactly one task for the id; none or several throws before any run
            // state is created.
            var multiFileTasks = await _multiFileTaskRepository.GetFileTasksWithRelatedData([multiFileTaskId]);
            var multiFileTask = multiFileTasks.Single();

            // An existing monitor is treated as another run of this task being active, so this
            // call does nothing.
            if (_fileBackupMonitorProvider.GetMonitor(multiFileTask.Id) is not null ||
                _loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                return;

            // CreateFileBackupStructure adds the task id to startFileTasksRequest only when it
            // fully succeeds, so empty TaskIds after the call means nothing should be uploaded.
            var startFileTasksRequest = new StartFileTasksRequest();
            var startFileTasksResponse = new StartFileTasksResponse();
            var multiFileTaskWithSynchronizationRootsList = new List<MultiFileTaskWithSynchronizationRoots>();

            try
            {
                LogInfoMessage("Start file backup", multiFileTaskId);
                startFileTasksResponse = await CreateFileBackupStructure(
                    startFileTasksRequest,
                    multiFileTaskWithSynchronizationRootsList,
                    multiFileTask);

                // A failed or cancelled structure phase returns here; the outer finally still
                // records the error and cleans up.
                if (!startFileTasksRequest.TaskIds.Any() || _loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                    return;

                LogInfoMessage("Start uploading files", multiFileTaskId);
                // CreateFileBackupStructure returns the tasks of a single-task start, so this loop
                // sees one task.
                foreach (var backupTask in startFileTasksResponse.Tasks)
                {
                    // Filled by RegisterUploadTasksAndSendFiles with upload paths grouped by root
                    // remote id.
                    Dictionary<long, List<IBardLocalPath>> rootIdsWithUploadPaths = new Dictionary<long, List<IBardLocalPath>>();

                    // Matches the backend task to the local wrapper by API id; the wrapper was
                    // added to the list during the structure phase.
                    var multiFileTaskWithSynchronizationRoots = multiFileTaskWithSynchronizationRootsList.Single(x => x.ApiId == backupTask.BackupTaskId);
                    try
                    {
                        await RegisterUploadTasksAndSendFiles(backupTask, multiFileTaskWithSynchronizationRoots, rootIdsWithUploadPaths);
                        // A Success entry is recorded once uploads were handed to the tasks
                        // manager; the finally block below checks for it before completing with
                        // the computed status.
                        result.AddInfo(backupTask.BackupTaskId, TRunResult.Success);
                    }
                    catch (Exception ex)
                    {
                        // On failure every root's transfer group is marked Error, the result
                        // records Error, and the backend is told the backup completed with Error,
                        // together with issues built from the monitor.
                        _logger.Error(ex, "{message} {BackupTaskId} {BackupId}", "Error while sending files",
                            backupTask.BackupTaskId, backupTask.BackupId);

                        foreach (var root in multiFileTaskWithSynchronizationRoots.SynchronizationRootWithUploadTasks)
                        {
                            // RemoteId is read with the null-forgiving operator, so each root here
                            // is expected to have one.
                            var group = _fileBackupTransferGroupProvider.GetTransferGroup(root.SynchronizationRoot.RemoteId!.Value);
                            group?.TransferGroup?.SetOutcome(TransferGroupOutcome.Error);
                        }
                        result.AddInfo(backupTask.BackupTaskId, TRunResult.Error);
                        
                        var monitor = _fileBackupMonitorProvider.GetMonitor(multiFileTaskWithSynchronizationRoots.Id);
                        await _backupTasksClient.CompleteFileBackup(
                            backupTask.BackupId,
                            CompletedStatus(StatusOutcome.Error), 
                            BackupRootIssueFactory.Create(monitor));
                    }
                    finally
                    {
                        // Runs after both success and failure: it collects and removes this task's
                        // root transfer groups and, when the monitor is a FileStateMonitor,
                        // computes and stores the finished status.
                        var monitor = _fileBackupMonitorProvider.GetMonitor(multiFileTaskWithSynchronizationRoots.Id);
                        var fileMonitor = monitor as FileStateMonitor;
                        var transferGroups = new List<FilesBackupTransferGroup>();
                        var fileTransferred = false;

                        foreach (var root in multiFileTaskWithSynchronizationRoots.SynchronizationRootWithUploadTasks)
                        {
                            var group = _fileBackupTransferGroupProvider.GetTransferGroup(root.SynchronizationRoot.RemoteId!.Value);
                            if (group == null) continue;
                            var transferGroup = group.TransferGroup as FilesBackupTransferGroup;
                            // A single group with both total and sent bytes above zero makes
                            // fileTransferred true, which selects SetStatusFinished over
                            // SetStatusFinishedNoFilesTransferred.
                            if (transferGroup.TransferGroupTotalBytes > 0 && transferGroup.TransferGroupSentBytes > 0)
                                fileTransferred = true;
                            transferGroups.Add(transferGroup);
                            // The group is removed as soon as it is collected, so later lookups
                            // for this root return nothing.
                            _fileBackupTransferGroupProvider.RemoveTransferGroup(root.SynchronizationRoot.RemoteId!.Value);
                        }
                        
                        // Without a FileStateMonitor the wrapper's Status keeps whatever it had,
                        // and the completion call below sends that.
                        if (fileMonitor != null)
                        {
                            await UpdateBackupStatusesFinished(multiFileTask, multiFileTaskWithSynchronizationRoots,
                                fileMonitor, transferGroups, fileTransferred);
                        }

                        // Complete only if not already completed in catch block
                        if (result.RunInfos.Any(info =>
                                info.MultiTaskApiId == backupTask.BackupTaskId && info.RunResult == TRunResult.Success))
                            await _backupTasksClient.CompleteFileBackup(
                                backupTask.BackupId,
                                multiFileTaskWithSynchronizationRoots.Status,
                                BackupRootIssueFactory.Create(fileMonitor));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-task handling are logged and rethrown after the outer
                // finally has run.
                LogErrorMessage(ex, "Error while performing file backup", multiFileTask.ApiID);
                throw;
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try, and cleans up
                // the monitor and transfer groups so the next run can start.
                LogInfoMessage("End of backup", multiFileTaskId);
                var monitor = _fileBackupMonitorProvider.GetMonitor(multiFileTask.Id);
                try
                {
                    // No entry for this task's API id in result means the run never reached the
                    // upload step, whether it was cancelled, found nothing or failed earlier.
                    if (result.RunInfos.All(info => info.MultiTaskApiId != multiFileTask.ApiID))
                    {
                        // Marks the occurrence and the root transfer groups as Error with the
                        // default CommunicationWithServicesProblem reason.
                        await SetPerformFileBackupWithErrors(multiFileTask.Id, 
                            multiFileTask.RootNodes.Where(x=>x.DatabaseID.HasValue).Select(x=>x.DatabaseID!.Value));
                        
                        // SingleOrDefault gives null when the backend start returned no task.
                        var task = startFileTasksResponse.Tasks.SingleOrDefault();
                        if (monitor != null && task != null)
                        {
                            _logger.Warn("{message}{multiFileTaskId}",
                                "Cannot complete file backup – monitor or task is null", multiFileTaskId);
                            // Completes the remote backup with Error when both a monitor and a
                            // started task exist.
                            await _backupTasksClient.CompleteFileBackup(
                                task.BackupId,
                                CompletedStatus(StatusOutcome.Error), 
                                BackupRootIssueFactory.Create(monitor));
                        }
                        else
                        {
                            // Otherwise only an Error activity is added for the task; that call
                            // swallows its own failures.
                            await AddActivityForMultiFileTasksWithErrors(multiFileTask.ApiID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reporting are logged and not thrown, so monitor and group
                    // cleanup below still runs.
                    LogErrorMessage(ex, "Error while completing file backup", multiFileTask.ApiID);
                }

                if (monitor != null)
                {
                    // The finished status is read from a fresh GetMonitor call and written to the
                    // occurrence before the monitor is removed.
                    var finishedStatus = _fileBackupMonitorProvider.GetMonitor(multiFileTask.Id).SetStatusFinished();
                    await TryUpdateMultiFileTaskOccurrence(multiFileTask.Id, finishedStatus);
                    _fileBackupMonitorProvider.RemoveMonitor(multiFileTask.Id, multiFileTask.ApiID);
                }
                
                // Every root's transfer group is removed by its DatabaseID; the null-forgiving
                // Value expects each root to have one.
                foreach (var root in multiFileTask.RootNodes)
                {
                    _fileBackupTransferGroupProvider.RemoveTransferGroup(root.DatabaseID!.Value);
                }
            }
        }

        /// <summary>
        /// Logs the message and task id as named structured properties.
        /// </summary>
        private void LogInfoMessage(string message, long multiFileTaskId)
        {
            _logger.Info("{message}{multiFileTaskId}", message, multiFileTaskId);
        }

        private void LogErrorMessage(Exception ex, string message, Guid multiFileTaskApiId)
        {
            _logger.Error(ex, "{message}{multiFileTaskApiId}", message, multiFileTaskApiId);
        }

        /// <summary>
        /// Marks the monitor finished, writes that status to the occurrence and stores it on the
        /// wrapper, which is what PerformFileBackup later sends to the backend on success.
        /// </summary>
        private async STask UpdateBackupStatusesFinished(MultiFileTask multiFileTask,
            MultiFileTaskWithSynchronizationRoots multiFileTaskWithSynchronizationRoots, FileStateMonitor fileMonitor,
            List<FilesBackupTransferGroup> transferGroups, bool fileTransferred)
        {
            // When no group sent any bytes, the monitor derives the finished status from the
            // transfer groups instead.
            Status finishedStatus = fileTransferred
                ? fileMonitor.SetStatusFinished()
                : fileMonitor.SetStatusFinishedNoFilesTransferred(transferGroups);

            _logger.Info("{message}{multiFileTaskId}{finishedStatus}",
                "Attempting to update multi file task occurrence",
                multiFileTask.Id, finishedStatus);

            await TryUpdateMultiFileTaskOccurrence(multiFileTask.Id, finishedStatus);
            multiFileTaskWithSynchronizationRoots.Status = finishedStatus;
        }

        /// <summary>
        /// A null status leaves the occurrence unchanged.
        /// </summary>
        private async STask TryUpdateMultiFileTaskOccurrence(long multiFileTaskId, Status finishedStatus, IDbAccessOptions dbOptions = null)
        {
            if (finishedStatus != null) 
            {
                await _multiFileTaskOccurrencesRepository
                    .UpdateFileBackupOccurrence(finishedStatus, multiFileTaskId);
            }
        }

        /// <summary>
        /// Marks the task's occurrence Completed with Error, then walks the given roots' transfer
        /// groups, marking each Error on the monitor and on the group and sending an issue with
        /// issueReason. The walk stops at the first root that has no group or whose group is
        /// already Error. Example: groups [Success, null, Success] change only the first one.
        /// </summary>
        private async STask SetPerformFileBackupWithErrors(long id, IEnumerable<long> rootNodeRemoteIds, IssueReason issueReason = IssueReason.CommunicationWithServicesProblem)
        {
            await TryUpdateMultiFileTaskOccurrence(id, new Status(StatusType.Completed, StatusOutcome.Error));
            
            // The sequence is lazy, so each group is looked up only when the loop reaches it.
            var failedTransferGroups = rootNodeRemoteIds
                .Select(rootNodeRemoteId => _fileBackupTransferGroupProvider.GetTransferGroup(rootNodeRemoteId)?.TransferGroup);
            
            foreach (var transferGroup in failedTransferGroups)
            {
                if (transferGroup == null || transferGroup.Outcome == TransferGroupOutcome.Error)
                    break;

                _fileBackupMonitorProvider.GetMonitor(id)?.SetOutcomeStatus(transferGroup.TransferGroupId, TransferGroupOutcome.Error);
                transferGroup.SetOutcome(TransferGroupOutcome.Error);
                transferGroup.SendTransferInfoWithIssueReason(
                    issueReason,
                    IssueType.Error);
            }
        }

        /// <summary>
        /// Records a start occurrence, builds the task wrapper with its root nodes, starts the
        /// backup on the backend and asks the synchronization manager for diffs. If any root
        /// succeeded and the run is not cancelled, the diffs are sent and the returned upload
        /// locations are appended to the task's target. Only then is the task's API id added to
        /// startFileTasksRequestToStoreData, which tells PerformFileBackup to upload. Exceptions
        /// are mapped to an issue reason, recorded as errors and not rethrown.
        /// </summary>
        private async Task<StartFileTasksResponse> CreateFileBackupStructure(StartFileTasksRequest startFileTasksRequestToStoreData, ICollection<MultiFileTaskWithSynchronizationRoots> multiFileTaskWithSynchronizationRootsList, MultiFileTask multiFileTask)
        {
            // Written outside the try, so a failure here propagates straight to PerformFileBackup
            // without the error mapping below.
            await SaveFileBackupStartOccurance(multiFileTask);

            var dbOptions = _dbOptionsProvider.CreateOptions();
            var startFileTaskResponseToReturn = new StartFileTasksResponse();
            var startFileTaskRequest = new StartFileTasksRequest();
            var backupDiffs = new List<BackupDiffs>();

            try
            {
                // Root nodes are loaded fresh from the repository instead of reusing
                // multiFileTask.RootNodes.
                var rootNodes = await _multiFileTaskRepository.GetRootNodesForMultiFileTaskByLocalId(dbOptions, multiFileTask.Id);
                var multiFileTaskWithSynchronizationRoots = new MultiFileTaskWithSynchronizationRoots(
                    multiFileTask.Id,
                    multiFileTask.ApiID,
                    multiFileTask.Name,
                    multiFileTask.CredentialsId,
                    multiFileTask.SchedulesId,
                    new List<ISynchronizationRoot>(rootNodes));
                // Added to the caller's list before the backend call, so PerformFileBackup can
                // find the wrapper by API id.
                multiFileTaskWithSynchronizationRootsList.Add(multiFileTaskWithSynchronizationRoots);
                startFileTaskRequest.TaskIds.Add(multiFileTask.ApiID);

                var startFileTaskResponse = await _backupTasksClient.StartFileBackups(startFileTaskRequest);
                // Tasks are copied into the returned response first, so they reach the caller even
                // if a later step throws.
                startFileTaskResponseToReturn.Tasks.AddRange(startFileTaskResponse.Tasks);
                startFileTaskResponseToReturn.Error = startFileTaskResponse.Error;
                // One task is expected for the single requested id; Single throws otherwise, and
                // the catch records UnknownProblem.
                var multiTask = startFileTaskResponse.Tasks.Single();
                var backupId = multiTask.BackupId;

                // Each SyncFiles entry pairs an id with a local path, and the id is stored for
                // that path in the synchronization database.
                startFileTaskResponse.Tasks.ForEach(x => UpdateRootNodeDatabaseId(x.SyncFiles));

                // Fills backupDiffs and reports whether any root was processed successfully.
                var anyRootWasSuccessful = await _synchronizationManager.SearchBackupChanges(
                    backupDiffs, multiFileTaskWithSynchronizationRoots, backupId, multiTask.RequireBackupVerification);

                // No successful root, or a cancelled monitor, ends the phase without sending
                // diffs; the caller's TaskIds stays empty.
                if (!anyRootWasSuccessful || _fileBackupMonitorProvider.GetMonitor(multiFileTask.Id) is { IsCanceled: true })
                    return startFileTaskResponseToReturn;

                startFileTaskRequest.FileBackupDiffs.Add(new FileBackupDiffs
                {
                    TaskId = multiFileTask.ApiID,
                    BackupDiffs = backupDiffs
                });
                var updateStartFileTaskResponse = await SendBackupDiffs(startFileTaskRequest, backupId);

                // Upload locations gathered from every sent package are appended to the first
                // task's target, which RegisterUploadTasksAndSendFiles later walks.
                startFileTaskResponse.Tasks.First().Target.DiffsUploadLocation.AddRange(
                    updateStartFileTaskResponse.Tasks.SelectMany(task => task.Target.DiffsUploadLocation));

                startFileTasksRequestToStoreData.TaskIds.Add(multiFileTask.ApiID);
            }
            catch (BackendCommunicationException ex)
            {
                // BackendCommunicationException maps to CommunicationWithServicesProblem,
                // FileNotFoundException (also thrown by SendBackupDiffs when there are no
                // packages) to FileNotFound, and anything else to UnknownProblem.
                await HandleFileBackupErrorAsync(ex, multiFileTask, IssueReason.CommunicationWithServicesProblem);
            }
            catch (FileNotFoundException ex)
            {
                await HandleFileBackupErrorAsync(ex, multiFileTask, IssueReason.FileNotFound);
            }
            catch (Exception ex)
            {
                await HandleFileBackupErrorAsync(ex, multiFileTask, IssueReason.UnknownProblem);
            }

            return startFileTaskResponseToReturn;
        }
        
        /// <summary>
        /// Logs the error, then marks the occurrence and the transfer groups of roots that have a
        /// DatabaseID as failed with the given reason.
        /// </summary>
        private async Task HandleFileBackupErrorAsync(Exception ex, MultiFileTask multiFileTask, IssueReason issueReason)
        {
            _logger.Error(ex, "{message} {MultiFileTaskApiId}",
                "Error while creating file backup structure for multi file task", multiFileTask.ApiID);

            var databaseIds = multiFileTask.RootNodes
                .Where(x => x.DatabaseID.HasValue)
                .Select(x => x.DatabaseID!.Value);

            await SetPerformFileBackupWithErrors(
                multiFileTask.Id,
                databaseIds,
                issueReason);
        }

        private async Task SaveFileBackupStartOccurance(MultiFileTask multiFileTask)
        {
            await _multiFileTaskOccurrencesRepository.AddMultiFileTaskOccurrence(multiFileTask);
        }

        /// <summary>
        /// For each upload location from the backend, finds the prepared upload task for that file,
        /// records its path under its root's remote id, stores the backend FileId for the path and
        /// registers the task. A location with no matching task is logged and skipped; a failure
        /// for one location marks its root as errored and the loop continues. Then, unless
        /// cancelled, tasks are paused if the monitor is suspended, and all are executed at once.
        /// </summary>
        private async Task RegisterUploadTasksAndSendFiles(StartFileTaskInfo backupTask,
            MultiFileTaskWithSynchronizationRoots multiFileTaskWithSynchronizationRoots,
            Dictionary<long, List<IBardLocalPath>> rootIdsWithUploadPaths)
        {
            var tasksToUpload = new List<IUploadTransferTask>();
            
            foreach (var diffUploadTask in backupTask.Target.DiffsUploadLocation)
            {
                try
                {
                    IUploadTransferTask uploadTransferTask = null;
                    // Example: AbsolutePath "C:\data" and LocalPath "a\b.txt" give
                    // "C:\data\a\b.txt"; on Windows the second comparison also accepts
                    // "C:/data/a/b.txt", the same path with alternate separators.
                    var fileFullPath = Path.Combine(diffUploadTask.AbsolutePath, diffUploadTask.LocalPath);
                    foreach (var synchronizationRootWithUploadTask in multiFileTaskWithSynchronizationRoots.SynchronizationRootWithUploadTasks)
                    {
                        // Roots are searched in order and the first root holding a matching task
                        // wins.
                        uploadTransferTask = synchronizationRootWithUploadTask.UploadTransferTasks.FirstOrDefault(x =>
                            x.LocalPath.ToString() == fileFullPath ||
                            x.LocalPath.ToString() == fileFullPath.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                        if (uploadTransferTask == null)
                            continue;

                        // A matching task whose root has no remote id ends the search without
                        // recording the path, but the task is still registered below.
                        if (synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId == null)
                            break;

                        // Creates the list for a root on its first path and appends to it
                        // afterwards.
                        if (rootIdsWithUploadPaths.TryGetValue(synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId.Value,
                                out var uploadTransferTasks))
                            uploadTransferTasks.Add(uploadTransferTask.LocalPath);
                        else
                            rootIdsWithUploadPaths.Add(synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId.Value,
                                [uploadTransferTask.LocalPath]);

                        break;
                    }

                    if (uploadTransferTask == null)
                    {
                        _logger.Warn("{message} {absolutePath} {localPath}", "Upload task not found",
                            diffUploadTask.AbsolutePath, diffUploadTask.LocalPath);
                        continue;
                    }

                    // Stores the backend's FileId for this local path before the task is
                    // registered.
                    _synchronizationDatabase.UpdateDatabaseId(uploadTransferTask.LocalPath, diffUploadTask.FileId);
                    _synchronizationManager.RegisterUploadTask(uploadTransferTask, multiFileTaskWithSynchronizationRoots.Id);
                    tasksToUpload.Add(uploadTransferTask);
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "{message} {absolutePath} {localPath}", "Error while registering upload tasks",
                        diffUploadTask.AbsolutePath, diffUploadTask.LocalPath);

                    // The root is looked up by AbsolutePath, so only that root is marked with
                    // UnknownProblem.
                    var rootNode = _synchronizationDatabase.GetRootNode(
                        IBardLocalPath.Wrap(diffUploadTask.AbsolutePath, _logger));

                    if (rootNode?.RemoteId != null)
                        await SetPerformFileBackupWithErrors(multiFileTaskWithSynchronizationRoots.Id,
                            [rootNode.RemoteId.Value], IssueReason.UnknownProblem);
                }
            }

            // Cancellation is checked after registration but before any transfer starts.
            if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                throw new UploadCancelledByUserException();

            // The monitor is read without a null check, so one must exist for the task at this
            // point; when suspended, tasks start paused.
            if (_fileBackupMonitorProvider.GetMonitor(multiFileTaskWithSynchronizationRoots.Id).IsSuspended)
                _fileBackupControlManager.SetTransferTasksAsPaused(new List<ITransferTask>(tasksToUpload), true);

            // Called with null as the second argument for this task's API id before execution.
            _networkBackupErrorLimiter?.SetErrorsLimitForBackup(
                multiFileTaskWithSynchronizationRoots.ApiId, 
                null);
            
            try
            {
                _tasksManager.ExecuteTasksImmediately(tasksToUpload);
            }
            catch (Exception)
            {
                // Any execution failure cancels the whole task with UserCancelled before
                // rethrowing, which sends PerformFileBackup into its per-task catch.
                CancelFileTask([multiFileTaskWithSynchronizationRoots.Id], CancelBackupReason.UserCancelled);
                throw;
            }
        }

        /// <summary>
        /// Failures are only logged, so this never throws to its caller in PerformFileBackup's
        /// finally.
        /// </summary>
        private async Task AddActivityForMultiFileTasksWithErrors(Guid multiFileTaskWithErrorsId)
        {
            try
            {
                await _backupTasksClient.AddActivityForBackupTask(multiFileTaskWithErrorsId, StatusOutcome.Error);
            }
            catch (Exception ex)
            {
                LogErrorMessage(ex, "Error while adding activity", multiFileTaskWithErrorsId);
            }
        }

        /// <summary>
        /// Splits each task's diffs with GenerateBackupDiffsPackages(1000) and sends the packages
        /// one at a time. Before each package it waits while the monitor is suspended, and throws
        /// UploadCancelledByUserException if the user token or the monitor is cancelled. After each
        /// send, deleted paths are removed locally, returned upload locations are accumulated on
        /// one task carrying backupId, and new sync file ids are stored.
        /// </summary>
        private async Task<StartFileTasksResponse> SendBackupDiffs(StartFileTasksRequest startFileTasksRequest,
            Guid backupId)
        {
            var updateFileTasksResponses = new StartFileTasksResponse
            {
                Tasks = [new StartFileTaskInfo { BackupId = backupId }]
            };
            var singleTask = updateFileTasksResponses.Tasks.Single();

            foreach (var fileBackupDiff in startFileTasksRequest.FileBackupDiffs)
            {
                var multiFileTask = await _multiFileTaskRepository.GetFileTaskByRemoteId(fileBackupDiff.TaskId);
                var backupDiffsToSend = fileBackupDiff.GenerateBackupDiffsPackages(1000).ToList();

                // No packages means there is nothing to back up; CreateFileBackupStructure maps
                // this FileNotFoundException to the FileNotFound issue reason.
                if (!backupDiffsToSend.Any())
                    throw new FileNotFoundException();

                foreach (var backupDiffsPackage in backupDiffsToSend)
                {
                    try
                    {
                        // Blocks while the task is paused, so a pause also holds back diff
                        // uploads, not only file transfers.
                        _fileBackupMonitorProvider.WaitIfMonitorIsSuspended(multiFileTask.Id);

                        if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested ||
                            _fileBackupMonitorProvider.GetMonitor(multiFileTask.Id) is { IsCanceled: true })
                            throw new UploadCancelledByUserException();

                        _logger.Info("{message} {multiFileTaskId} {request}", "Send diff - request (packing)", multiFileTask.Id,
                            JsonConvert.SerializeObject(backupDiffsPackage));

                        // Only TaskCanceledException is retried: up to 3 retries, 10 seconds
                        // apart, so at most 4 calls and 30 seconds of waiting before the exception
                        // escapes.
                        var updateBackupDiffsResponse = await Policy
                            .Handle<TaskCanceledException>()
                            .WaitAndRetryAsync(3, _ => TimeSpan.FromSeconds(10))
                            .ExecuteAsync(async () => await _backupTasksClient.UpdateBackupDiffs(backupId,
                                new UpdateBackupDiffsRequest([backupDiffsPackage])));

                        _logger.Info("{message} {multiFileTaskId} {response}", "Send diff - response (packing)", multiFileTask.Id,
                            JsonConvert.SerializeObject(updateBackupDiffsResponse));

                        // Local records of deleted paths are removed only after the backend
                        // accepted the package.
                        ApplyRemovalToLocalDatabaseForBackupDiffs(backupDiffsPackage.RootLocalAbsolutePath,
                            backupDiffsPackage.Actions.Delete);

                        singleTask.Target.DiffsUploadLocation.AddRange(updateBackupDiffsResponse.Target.DiffsUploadLocation);

                        // Only sync file ids not yet in the accumulated task's SyncFiles are
                        // written.
                        foreach (var syncFile in updateBackupDiffsResponse.SyncFiles.Where(syncFile =>
                                     !singleTask.SyncFiles.ContainsKey(syncFile.Key)))
                        {
                            UpdateRootNodeDatabaseId(new Dictionary<long, string> { { syncFile.Key, syncFile.Value } });
                        }
                    }
                    catch (Exception)
                    {
                        // The package root is logged and the error rethrown, so the first failed
                        // package stops the rest.
                        _logger.Error("{message} {Path} {TaskId}", "Error while sending backup diffs package",
                            backupDiffsPackage.RootLocalAbsolutePath, fileBackupDiff.TaskId);
                        throw;
                    }
                }
            }

            return updateFileTasksResponses;
        }

        /// <summary>
        /// Deletes each removed path, relative to the root, from the synchronization database. A
        /// failure on one path is logged and the rest continue; the outer catch covers wrapping the
        /// root path and a null list.
        /// </summary>
        private void ApplyRemovalToLocalDatabaseForBackupDiffs(string rootFullPath, List<string> removedPaths)
        {
            try
            {
                var rootBardLocalPath = IBardLocalPath.Wrap(rootFullPath, _logger);
                removedPaths.ForEach(removedPath =>
                {
                    try
                    {
                        _synchronizationDatabase.DeleteElement(rootBardLocalPath.Combine(removedPath));
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "{message} {rootFullPath} {removedPath}", "Error while deleting backup element",
                            rootFullPath, removedPath); //Намеренно без возможного исключения ниже
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message} {rootFullPath}", "Error while deleting backup elements", rootFullPath);
            }
        }

        /// <summary>
        /// Stores each id against its wrapped local path, passing null as the third argument; a
        /// failing entry is logged and skipped.
        /// </summary>
        private void UpdateRootNodeDatabaseId(Dictionary<long, string> backupTaskSyncFiles)
        {
            foreach (var syncFile in backupTaskSyncFiles)
            {
                try
                {
                    _synchronizationDatabase.UpdateTaskDatabaseID(IBardLocalPath.Wrap(syncFile.Value, _logger), syncFile.Key, null);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "{message}", "Update root node remote id");
                }
            }
        }

        #region Network location
        /// <summary>
        /// Like AddFileBackup but for a network address: the schedule id comes from the schedule
        /// service without deleted-schedule recovery, credentials are saved only when
        /// UseCredentials is set, and the port taken from the wrapped network address is stored
        /// with the task.
        /// </summary>
        public async Task<FileBackupApiGetModel> AddNetworkLocationBackup(AddNetworkLocationApiRequest apiRequest)
        {
            MultiFileTask multiFileTask = null;
            var dbOptions = _dbOptionsProvider.CreateOptions();

            try
            {
                var scheduleId = _scheduleService.GetFileScheduleId(apiRequest.ScheduleSettings.ScheduleId!.Value);
                await ValidateTaskNameUniqueAsync(apiRequest.Name);
                var request = new AddNetworkLocationBackupRequest(apiRequest, scheduleId);
                var multiFileTaskResponse = await _backupTasksClient.AddNetworkBackupTask(apiRequest, CancellationToken.None);
                if (apiRequest.Filter is not null) request.FilterId = _filtersRepository.AddFileBackupFilter(apiRequest.Filter);

                int? credentialId = null;
                var currentCredentials = new OrdinaryCredentials(request.UserName, request.Password);

                // credentialId stays null when credentials are not used, so the record has no
                // CredentialsId and CreateGetResponse attaches no Authentication.
                if (request.UseCredentials) credentialId = _credentialsStore.SaveCredential(currentCredentials);

                var filesBackupParams = new NewNetworkLocationBackupParams(
                    request.Encryption ? EncryptionType.Aes256 : EncryptionType.NoEncryption,
                    request.Compression,
                    true,
                    scheduleId,
                    request.FilterId,
                    true,
                    request.UseCredentials,
                    request.UserName,
                    request.Password,
                    multiFileTaskResponse.SyncFiles,
                    credentialId);

                // Assigned before director registration so the catch can clean up a record left
                // without roots.
                multiFileTask = await _multiFileTaskRepository.InsertMultiFileTask(dbOptions,new MultiFileTaskDataModel(
                    multiFileTaskResponse,
                    apiRequest,
                    scheduleId,
                    request.FilterId,
                    IBardLocalPath.Wrap(apiRequest.Scope.NetworkAddress, _logger).Port,
                    credentialId));
                
                _fileBackupsDirector.AddNetworkLocationBackupTask(request, multiFileTask.Id, filesBackupParams);

                return multiFileTaskResponse.ToApiGetModel(apiRequest);
            }
            catch (Exception ex)
            {
                await HandleAddMultiFileTaskException(ex, multiFileTask, dbOptions);
                throw;
            }
        }
        
        /// <summary>
        /// Cleanup runs only when a local record was inserted and has no root nodes; otherwise the
        /// record stays and nothing is logged here. Removal goes through RemoveFileBackup with
        /// local ids, the same path as a normal delete.
        /// </summary>
        private async Task HandleAddMultiFileTaskException(Exception ex, MultiFileTask multiFileTask,
            IDbAccessOptions dbOptions)
        {
            if (multiFileTask is null) return;
            var rootNodesForMultiFileTask = await _multiFileTaskRepository
                .GetRootNodesForMultiFileTaskByLocalId(dbOptions, multiFileTask.Id);

            if (rootNodesForMultiFileTask.Any()) return;

            await RemoveFileBackup([multiFileTask.Id]);
            _logger.Error(ex, "{message}", "Error while adding multi file task");
        }

        /// <summary>
        /// The authentication returned by the task mapper for this task and address replaces
        /// apiRequest.Authentication before the backend update, so the backend and the local store
        /// receive the same values. For a Paths scope, removed roots go straight to DisableBackup,
        /// so a single failure there throws from the whole update.
        /// </summary>
        public async Task<FileBackupApiGetModel> UpdateNetworkLocationBackup(AddNetworkLocationApiRequest apiRequest,
            Guid multiFileTaskId)
        {
            var dbOptions = _dbOptionsProvider.CreateOptions();

            var credentials = await _taskMapper.GetCredentialFromFileTaskId(multiFileTaskId, 
                new VerifyConnectionRequest
                {
                    Address = apiRequest.Scope.NetworkAddress, 
                    Authentication = apiRequest.Authentication
                });

            apiRequest.Authentication = credentials.Authentication;
            var scheduleId = _scheduleService.GetFileScheduleId(apiRequest.ScheduleSettings.ScheduleId.Value);
            await ValidateTaskNameUniqueAsync(apiRequest.Name, multiFileTaskId);
            var request = new AddNetworkLocationBackupRequest(apiRequest, scheduleId);
            var multiFileTaskResponse = await _backupTasksClient.UpdateNetworkBackupTask(multiFileTaskId, apiRequest, CancellationToken.None);

            int? credentialId = null;
            // The saved credential uses the login and password from the authentication the mapper
            // returned.
            var currentCredentials = new OrdinaryCredentials(credentials.Authentication.Login, credentials.Authentication.Password);
            
            if (request.UseCredentials) credentialId = _credentialsStore.SaveCredential(currentCredentials);

            var backupParams = new NewNetworkLocationBackupParams(
                request.Encryption ? EncryptionType.Aes256 : EncryptionType.NoEncryption,
                request.Compression,
                true,
                scheduleId,
                request.FilterId,
                true,
                request.UseCredentials,
                request.UserName,
                request.Password,
                multiFileTaskResponse.SyncFiles,
                credentialId)
            {
                Filter = apiRequest.Filter
            };

            var multiFileTask = await _multiFileTaskRepository.UpdateMultiFileTask(dbOptions, new MultiFileTaskDataModel(
                multiFileTaskResponse,
                apiRequest,
                scheduleId,
                request.FilterId,
                IBardLocalPath.Wrap(apiRequest.Scope.NetworkAddress, _logger).Port,
                credentialId));
            
            // The director update runs before root removal, as in UpdateFileBackup.
            await _fileBackupsDirector.UpdateNetworkLocationBackupTask(request, multiFileTask.Id, backupParams);

            if (apiRequest.Scope.ScopeType != Helpers.Enums.ScopeType.Paths)
                return multiFileTaskResponse.ToApiGetModel(apiRequest);

            var localBackupIdsToRemove = await _multiFileTaskRepository
                .GetRootNodeIdsToRemove(dbOptions, new MultiFileTaskDataModel(multiFileTaskResponse, apiRequest,
                    scheduleId,
                    request.FilterId));

            await _fileBackupsDirector.DisableBackup(localBackupIdsToRemove);
            return multiFileTaskResponse.ToApiGetModel(apiRequest);
        }

        #endregion Network location

        #region Edit backup parameters

        /// <summary>
        /// Updates the schedule on the backend, then locally. If the backend reports the schedule
        /// missing, it is recreated and the method calls itself with the new API id; each further
        /// ScheduleNotFoundException leads to another recreate and retry.
        /// </summary>
        public async Task EditFileTaskSchedule(EditMultiTaskScheduleRequest editMultiTaskScheduleRequest, Guid taskId)
        {
            var dbOptions = _dbOptionsProvider.CreateOptions();
            var localScheduleId = _scheduleService.GetFileScheduleId(editMultiTaskScheduleRequest.ScheduleId!.Value);

            try
            {
                await _backupTasksClient.UpdateMultiTaskSchedule(taskId, editMultiTaskScheduleRequest.ScheduleId.Value, CancellationToken.None);
                // Stores the API schedule id, and runs only after the backend accepted it.
                await _multiFileTaskRepository.UpdateMultiFileTaskSchedule(dbOptions, taskId, 
                    editMultiTaskScheduleRequest.ScheduleId.Value);
            }
            catch (ScheduleNotFoundException)
            {
                var newApiId = await _scheduleService.RecreateScheduleIfDeleted(
                    editMultiTaskScheduleRequest.ScheduleId.Value,
                    ScheduleType.FileSchedule);

                var newRequest = new EditMultiTaskScheduleRequest { ScheduleId = newApiId };
                await EditFileTaskSchedule(newRequest, taskId);
            }
        }

        /// <summary>
        /// Reads the current task model, replaces its retention, sends the whole task to the
        /// backend as an update, and saves the retention from the backend response rather than the
        /// input value.
        /// </summary>
        public async Task UpdateRetention(
            RetentionApiModel retentionApiModel,
            Guid taskId,
            CancellationToken cancellationToken)
        {
            // Goes through GetFileBackup, so a missing task throws NotFoundException before
            // anything is sent.
            var multiFileTask = await GetFileBackup(taskId);
            multiFileTask.Retention = retentionApiModel;

            var response = await _backupTasksClient.UpdateFileBackupTask(
                taskId,
                MultiFileTaskMapper.GetAddFileBackupApiModelFrom(multiFileTask), CancellationToken.None);

            await _multiFileTaskRepository.UpdateMultiFileTaskRetention(taskId, response.Retention);
        }

        #endregion

        #region Change state and get state

        /// <summary>
        /// State is available only during a run: a task without a monitor throws
        /// FileBackupMonitorNotFoundException.
        /// </summary>
        public async Task<RecentState> GetBackupState(Guid remoteId)
        {
            var dbOptions = _dbOptionsProvider.CreateOptions();
            
            var multiFileTask = await _multiFileTaskRepository.GetFileTaskByRemoteId(remoteId, dbOptions);
            var monitor = _fileBackupMonitorProvider.GetMonitor(multiFileTask.Id);
            if (monitor is null) throw new FileBackupMonitorNotFoundException(multiFileTask.Id);
            return monitor.GetRecentState();
        }
        #endregion Change state and get state

        #region Task control action

        /// <summary>
        /// Cancel and Repeat both cancel the transfers and differ only in the reason passed on; an
        /// unknown action throws ArgumentOutOfRangeException.
        /// </summary>
        public void BackupTaskControlAction(List<long> localFileBackupIds, TaskControlAction action)
        {
            switch (action)
            {
                case TaskControlAction.Pause:
                    PauseOrResumeTransfer(localFileBackupIds, true);
                    break;
                case TaskControlAction.Resume:
                    PauseOrResumeTransfer(localFileBackupIds, false);
                    break;
                case TaskControlAction.Cancel:
                    CancelFileTask(localFileBackupIds, CancelBackupReason.UserCancelled);
                    break;
                case TaskControlAction.Repeat:
                    CancelFileTask(localFileBackupIds, CancelBackupReason.RepeatBackup);
                    break;
                default: throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }

        /// <summary>
        /// For each local task id, loads its root nodes by blocking on .Result and asks the control
        /// manager to cancel transfers for those roots' DatabaseIDs with the given reason.
        /// </summary>
        public void CancelFileTask(List<long> backupIds, CancelBackupReason cancelBackupReason = CancelBackupReason.UserCancelled)
        {
            foreach (var backupId in backupIds)
            {
                var rootNodesForMultiFileTask = 
                    _multiFileTaskRepository.GetRootNodesForMultiFileTaskByLocalId(options: null, backupId).Result;
                var multiFileTaskRootIds = rootNodesForMultiFileTask
                    .Select(root => root.DatabaseID!.Value).ToList();
                
                _fileBackupControlManager.CancelTransfer(multiFileTaskRootIds, backupId, cancelBackupReason);
            }
        }

        /// <summary>
        /// For each task with a FileStateMonitor, sets IsSuspended, pauses or resumes its roots'
        /// transfers and reports Suspended or Active to the backend for the current occurrence.
        /// </summary>
        public void PauseOrResumeTransfer(List<long> localFileBackupIds, bool pause)
        {
            foreach (var localFileBackupId in localFileBackupIds)
            {
                var monitor = _fileBackupMonitorProvider.GetMonitor(localFileBackupId);

                // An id whose monitor is not a FileStateMonitor, including one with no monitor,
                // returns from the method, so later ids in the list are not handled.
                if (monitor is not FileStateMonitor fileMonitor)
                    return;

                var rootNodesForMultiFileTask = 
                    _multiFileTaskRepository.GetRootNodesForMultiFileTaskByLocalId(options: null, localFileBackupId).Result;
                var multiFileTaskRootIds = rootNodesForMultiFileTask
                    .Select(root => root.DatabaseID!.Value).ToList();
                
                // Other code in this class reads this flag: status reporting, and the pause
                // applied to new upload tasks.
                fileMonitor.IsSuspended = pause;
                _fileBackupControlManager.PauseOrResumeTransfer(multiFileTaskRootIds, pause);
                
                // Without an occurrence API id the backend is not told; a warning is logged
                // instead.
                if (fileMonitor.BackupIdentity?.BackupTaskOccurrenceApiId != null)
                    _backupTasksClient.SetBackupState(Guid.Parse(fileMonitor.BackupIdentity.BackupTaskOccurrenceApiId),
                        fileMonitor.IsSuspended ? StatusType.Suspended : StatusType.Active);
                else
                    _logger.Warn("{message} {backupId}",
                        $"{nameof(fileMonitor.BackupIdentity.BackupTaskOccurrenceApiId)} is null", localFileBackupId);
            }
        }

        #endregion

        /// <summary>
        /// Wraps the address as a path object and lets the director test the connection with the
        /// given authentication.
        /// </summary>
        public void CheckConnection(VerifyConnectionRequest request) =>
            _fileBackupsDirector.CheckConnection(IBardLocalPath.Wrap(request.Address, _logger),
                request.Authentication);

        /// <summary>
        /// A name is free if no task has it, or if the task holding it is the one being updated;
        /// otherwise TaskNameAlreadyExistsException is thrown. Example: saving task A under its own
        /// current name passes because the ApiIDs match.
        /// </summary>
        private async Task ValidateTaskNameUniqueAsync(string taskName, Guid? currentTaskId = null)
        {
            var existingTask = await _multiFileTaskRepository.GetTaskByNameAsync(taskName);
            if (existingTask is null) return;
            
            if (!currentTaskId.HasValue || existingTask.ApiID != currentTaskId.Value)
            {
                throw new TaskNameAlreadyExistsException();
            }
        }
    }
}
