/*
 * Turns lists of task API id strings into backup runs and control actions. The converter splits
 * the ids into multi-database and file groups, and each group is mapped to local ids through its
 * own mapper. Ids that cannot be mapped are logged and skipped, except for database ids in
 * TaskControlAction. The database run is started without awaiting and is awaited only after the
 * file backups finish, so file results are added first. The constructor also subscribes to the
 * network error limiter, which sends its cancel events through TaskControlAction.
 */
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.NetworkBackupErrorLimiter;
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.TaskScheduler;
using MSSqlServerBackup;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CoreStructure.ProtocolndependentControllers
{
    public class RunTasksController : IRunTasksController
    {
        private readonly IMultiDbTaskService _dbBackupManager;
        private readonly IMultiDbTaskGuidMapper _dbBackupIdMapper;
        private readonly INetworkBackupErrorLimiter _networkBackupErrorLimiter;

        private readonly IBackupsManager _fileBackupManager;
        private readonly IFileBackupIdMapper _fileBackupIdMapper;
        private readonly ILogger _logger;
        private readonly IFileBackupProcessingStatusService _fileBackupProcessingStatusService;

        public IBackupIdConverter _converter { get; }

        public RunTasksController(IMultiDbTaskService multiDbTaskService,
            IMultiDbTaskGuidMapper dbBackupIdMapper,
            IBackupIdConverter backupIdConverter,
            IBackupsManager fileBackupManager,
            IFileBackupIdMapper fileBackupIdMapper,
            ILogger logger,
            IFileBackupProcessingStatusService fileBackupProcessingStatusService,
            INetworkBackupErrorLimiter networkBackupErrorLimiter)
        {
            _dbBackupManager = multiDbTaskService;
            _dbBackupIdMapper = dbBackupIdMapper;
            _converter = backupIdConverter;

            _fileBackupManager = fileBackupManager;
            _fileBackupIdMapper = fileBackupIdMapper;
            _logger = logger;
            _fileBackupProcessingStatusService = fileBackupProcessingStatusService;
            _networkBackupErrorLimiter = networkBackupErrorLimiter;

            // The handler discards the Task returned by TaskControlAction, so the limiter's raise
            // call does not wait for the action to finish.
            _networkBackupErrorLimiter.CancelBackup += (a, args)
                => TaskControlAction(
                    new AllTaskIds { TaskIds = new List<string>() { args.MultiTaskApiId.ToString() } },
                    args.TaskControlAction);
        }

        /// <summary>
        /// Starts backup tasks that are in the list of remote ids provided
        /// </summary>
        /// <param name="request">List of remote api ids of tasks</param>
        public async Task<ITasksRunResults> RunBackupTasks(AllTaskIds request, DBBackupOptions dbBackupOptions)
        {
            var result = new TasksRunResult();
            var groupedIds = _converter.GetGroupedBackupIds(request.TaskIds);
            var dbBackupTasksLocalIds = new List<long>();
            foreach (var dbBackupApiId in groupedIds.MultiDbBackupApiIds)
            {
                long? localId = null;
                // A lookup failure of any kind is logged and that task is skipped, so one unknown
                // id does not stop the others.
                try
                {
                    localId = await _dbBackupIdMapper.GetTaskLocalId(dbBackupApiId);
                }
                catch
                {
                    _logger.Warn("{message} {taskApiId}", "Running db backup task - cannot find task", dbBackupApiId);
                }
                if (localId.HasValue)
                {
                    dbBackupTasksLocalIds.Add(localId.Value);
                }
            }

            // Started here but awaited only after the file backups, so database work can proceed
            // while file tasks are handled.
            var runDbBackupsTask = _dbBackupManager.RunMultiDbBackup(dbBackupTasksLocalIds, dbBackupOptions);
            // GetFileBackupLocalIdOrNull turns lookup failures into null, and the filter drops
            // them.
            var multiFileTaskIds = groupedIds.RemoteFileBackupIds
                .Select(GetFileBackupLocalIdOrNull)
                .Where(localId => localId.HasValue)
                .Select(localId => localId.Value)
                .ToList();

            // It is important not to have 2 parallel calls of RunFileBackup for the same task ids,
            // so we need to await this one before starting another thread
            var fileRunResults = await _fileBackupProcessingStatusService.CheckMultiFileTaskProcessingAndPerformFileBackup(multiFileTaskIds);
            result.AddInfoRange(fileRunResults.RunInfos);

            // A database failure is logged and its results are left out; the file results already
            // added are still returned.
            try
            {
                var multiDbTasksResult = await runDbBackupsTask;
                result.AddInfoRange(multiDbTasksResult.RunInfos);
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message}", "Error running db backups");
            }

            return result;
        }

        public async Task RunAllTasks(DBBackupOptions dbBackupOptions)
        {
            // Find all task ids and run them
            IEnumerable<string> multiTasksApiIds = (await _dbBackupManager.GetMultiDbTasksRO()).Select(mdt => mdt.Task.ApiID.ToString());
            var fileTasks = await _fileBackupManager.GetFileBackups();
            var allTasksApiIds = multiTasksApiIds.Union(fileTasks.Select(x => x.Id.ToString())).ToList();
            // Union removes duplicate id strings across both sources, and the run results are
            // discarded.
            await RunBackupTasks(new AllTaskIds
            {
                TaskIds = allTasksApiIds
            }, dbBackupOptions);
        }

        /// <summary>
        /// Performs action with list of multi tasks
        /// </summary>
        /// <param name="action">Action to perform</param>
        /// <param name="request">List of remote api ids of tasks</param>
        public async Task TaskControlAction(AllTaskIds request, TaskControlAction action)
        {
            var groupedIds = _converter.GetGroupedBackupIds(request.TaskIds);
            foreach (var dbBackupApiId in groupedIds.MultiDbBackupApiIds)
            {
                // Unlike in RunBackupTasks, a mapping failure here is not caught. It ends the
                // method before later database ids and all file tasks are handled.
                var multiTaskLocalId = await _dbBackupIdMapper.GetTaskLocalId(dbBackupApiId);
                _dbBackupManager.TaskControlAction(multiTaskLocalId, action);
            }

            var localFileBackupIds = groupedIds.RemoteFileBackupIds
                .Select(GetFileBackupLocalIdOrNull)
                .Where(localId => localId.HasValue)
                .Select(localId => localId.Value)
                .ToList();

            // The file manager is called only when at least one file id was mapped.
            if(localFileBackupIds.Count > 0)
                _fileBackupManager.BackupTaskControlAction(localFileBackupIds, action);
        }

        /// <summary>
        /// Any exception from the mapper gives null after a warning. Both the run path and the
        /// control path use this.
        /// </summary>
        private long? GetFileBackupLocalIdOrNull(Guid remoteId)
        {
            try
            {
                return _fileBackupIdMapper.GetLocalId(remoteId);
            }
            catch (Exception)
            {
                _logger.Warn("{message} {taskApiId}", "Running file backup task - cannot find task", remoteId);
                return null;
            }
        }
    }
}
