/*
 * Runs file processes in the background with one cancellation source per process GUID. The sources
 * are kept in a concurrent dictionary, and the running task, CancelTask and CancelAllTasks all
 * remove entries from it. RunFileProcessTask creates the GUID and its source first. It starts work
 * only when the state handler reports that none of the file IDs are pending, and the caller gets
 * the GUID either way.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.RestoreServices.RestoreState;
using NLog;

namespace HighLevel.Managers.FilesRestoreServices
{
    public abstract class BaseFilesTaskManager
    {
        protected readonly IRestoreProcessStateHandler restoreProcessStateHandler;
        protected readonly ILogger logger;
        private readonly ConcurrentDictionary<Guid, CancellationTokenSource> _cancellationTokensDictionary;

        protected BaseFilesTaskManager(IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger)
        {
            this.restoreProcessStateHandler = restoreProcessStateHandler;
            this.logger = logger;
            _cancellationTokensDictionary = new ConcurrentDictionary<Guid, CancellationTokenSource>();
        }

        protected async Task<Guid> RunFileProcessTask(List<long> fileIds, Func<Guid, CancellationToken, Task> processAction, Func<List<long>, Guid, Task> addProcessToState)
        {
            var processGuid = PrepareProcessGuid(out var cancellationToken);

            // When some of the file IDs are already pending, no work is started and nothing is
            // recorded in the state, yet the new GUID is still returned.
            if (!restoreProcessStateHandler.CheckPendingFileProcesses(fileIds))
            {
                await addProcessToState(fileIds, processGuid);
                restoreProcessStateHandler.ClearCompletedProcesses();
                // The task is not awaited, so this method returns as soon as the process is
                // recorded, and failures and cancels show up only in the log. Because the token is
                // passed to Task.Run, a cancel that comes before the delegate starts skips the
                // delegate, and then its finally block does not run.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await processAction(processGuid, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        logger.Info("Task {processGuid} was cancelled", processGuid);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Error during task {processGuid}", processGuid);
                    }
                    finally
                    {
                        // Each finished task removes its own source, so a later CancelTask for
                        // that GUID returns false.
                        _cancellationTokensDictionary.TryRemove(processGuid, out _);
                    }
                }, cancellationToken);
            }

            return processGuid;
        }

        private Guid PrepareProcessGuid(out CancellationToken cancellationToken)
        {
            var processGuid = Guid.NewGuid();

            var cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = cancellationTokenSource.Token;

            _cancellationTokensDictionary.TryAdd(processGuid, cancellationTokenSource);
            return processGuid;
        }

        /// <summary>
        /// Cancels the task, forgets its source and tells the state handler; returns false for an
        /// unknown or already finished GUID.
        /// </summary>
        protected bool CancelTask(Guid processGuid)
        {
            if (_cancellationTokensDictionary.ContainsKey(processGuid))
            {
                _cancellationTokensDictionary[processGuid].Cancel();
                _cancellationTokensDictionary.TryRemove(processGuid, out _);
                restoreProcessStateHandler.Cancel(processGuid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels and removes every source; unlike CancelTask, it does not notify the state
        /// handler. ConcurrentDictionary allows removal while it is being enumerated.
        /// </summary>
        protected void CancelAllTasks()
        {
            foreach (var cancellationTokensDictionary in _cancellationTokensDictionary)
            {
                cancellationTokensDictionary.Value.Cancel();
                _cancellationTokensDictionary.TryRemove(cancellationTokensDictionary.Key, out _);
            }
        }
    }
}
