/*
 * Runs file backups for a batch of multi-file task ids and keeps a shared in-progress list so
 * overlapping calls never start the same id twice. Under a lock, the incoming ids are split into
 * two groups: ids already in progress whose monitor reports them suspended, which are resumed, and
 * ids not yet in progress, which are claimed and started. Each claimed id runs PerformFileBackup
 * on its own task, and all of those tasks write into one shared result object. Each task releases
 * its own id when it finishes. When a call leaves no ids in progress at all, the Windows session
 * token and the system token are cleared.
 */
using CoreStructure.HighLevelLogic;
using CoreStructure.WindowsServices;
using MSSqlServerBackup;
using NLog;
using Synchronization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using Helpers;

namespace HighLevel.Managers.FilesBackupsServices
{
    public class FileBackupProcessingStatusService : IFileBackupProcessingStatusService
    {
        private readonly IBackupsManager _fileBackupManager;
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
        private readonly ILogger _logger;
        private readonly IWindowsTokensService _windowsTokensService;

        /// <summary>
        /// Holds the ids claimed by any running call. Both concurrent calls and the backup tasks
        /// themselves change it, so every access is made under _lock.
        /// </summary>
        private readonly List<long> _multiFileTaskInProgress = new();
        private readonly object _lock = new();

        public FileBackupProcessingStatusService(IBackupsManager fileBackupManager, IFileBackupMonitorProvider fileBackupMonitorProvider, ILogger logger, IWindowsTokensService windowsTokensService)
        {
            _fileBackupManager = fileBackupManager;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
            _logger = logger;
            _windowsTokensService = windowsTokensService;
        }

        public async Task<ITasksRunResults> CheckMultiFileTaskProcessingAndPerformFileBackup(List<long> multiFileTaskIds)
        {
            TasksRunResult filesBackupsRunResult = new();
            // An empty input returns an empty result without touching the shared list or the
            // tokens.
            if (!multiFileTaskIds.Any()) return filesBackupsRunResult;

            List<long> multiFileTaskSuspendedList;
            List<long> multiFileTasksListToProcess;
            IList<Task> multiFileTasksToRun = new List<Task>();
            lock (_lock)
            {
                // Only ids that are already claimed can be resumed. A claimed id with no monitor,
                // or one that is not suspended, is neither resumed nor started again. For example,
                // with input [1, 2] where 1 is in progress and suspended, 1 is resumed and 2 is
                // started.
                multiFileTaskSuspendedList = multiFileTaskIds.Where(multiFileTaskId => _multiFileTaskInProgress.Contains(multiFileTaskId)).
                    Select(multiFileTaskId => new { multiFileTaskId, monitor = _fileBackupMonitorProvider.GetMonitor(multiFileTaskId) }).
                    Where(data => data.monitor is not null && data.monitor.IsSuspended).Select(data => data.multiFileTaskId).ToList();

                multiFileTasksListToProcess = multiFileTaskIds.Where(multiFileTaskId => !_multiFileTaskInProgress.Contains(multiFileTaskId))?.ToList();

                // Claiming the ids in the same lock as the membership check stops two concurrent
                // calls from both starting the same id.
                if (multiFileTasksListToProcess.Any()) _multiFileTaskInProgress.AddRange(multiFileTasksListToProcess);
                else _logger.Warn("{message}{multiFileTaskIds}", "No tasks to process", multiFileTaskIds.JoinAsString("; "));
            }

            try
            {
                if (multiFileTaskSuspendedList.Any())
                {
                    // A failed resume is only logged, so newly claimed ids still get started.
                    try
                    {
                        _logger.Info("{message}{tasksToResume}", "Resume backup", multiFileTaskSuspendedList.JoinAsString("; "));
                        _fileBackupManager.BackupTaskControlAction(multiFileTaskSuspendedList, TaskControlAction.Resume);
                    }
                    catch (System.Exception exc)
                    {
                        _logger.Error(exc, "{message}", "Error - resume backup");
                    }
                }

                // Returning here still runs the finally block, but it skips the token clearing
                // further down.
                if (!multiFileTasksListToProcess.Any()) return filesBackupsRunResult;
                foreach (var taskToProcess in multiFileTasksListToProcess)
                {
                    // Each foreach iteration gets its own taskToProcess, so each task removes
                    // exactly its own id. The finally block releases the id even when the backup
                    // throws.
                    multiFileTasksToRun.Add(Task.Run(async () =>
                    {
                        try
                        {
                            await _fileBackupManager.PerformFileBackup(taskToProcess, filesBackupsRunResult);
                        }
                        finally
                        {
                            lock (_lock)
                            {
                                _multiFileTaskInProgress.Remove(taskToProcess);
                            }
                        }
                    }));

                    // Starts are spaced one second apart, so three ids put the last start about
                    // two seconds after the first.
                    await Task.Delay(1000);
                }
                // If any task fails, WhenAll rethrows only after all of them have completed, so
                // every started task has released its id before the outer finally runs.
                await Task.WhenAll(multiFileTasksToRun);
            }
            finally
            {
                lock (_lock)
                {
                    // Removes only ids whose task was never started, so a failed start cannot
                    // leave an id claimed forever.
                    var multiFileTasksNotStarted = multiFileTasksListToProcess.Skip(multiFileTasksToRun.Count).ToList();
                    // For example, with 4 ids and an exception after 2 tasks were added, Skip(2)
                    // releases the last 2 ids.
                    _multiFileTaskInProgress.RemoveAll(task => multiFileTasksNotStarted.Contains(task));
                }
            }

            lock (_lock)
            {
                // The check and the clearing share the lock used for claiming, so no new claim can
                // slip in between them.
                if (_multiFileTaskInProgress.Any()) return filesBackupsRunResult;
                _windowsTokensService.ClearUserWindowsSessionToken();
                _windowsTokensService.ClearSystemToken();
            }
            return filesBackupsRunResult;
        }
    }
}
