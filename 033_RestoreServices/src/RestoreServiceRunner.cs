/*
 * Starts restore runs in the background and lets callers cancel them by id. Each run gets a fresh
 * Guid and a CancellationTokenSource, stored together in a concurrent map. The background task
 * prepares the status entry and runs the restore, and on exit it removes both the token source and
 * the status entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices;
using NLog;

namespace RestoreServices
{
    public class RestoreServiceRunner : IRestoreServiceRunner
    {
        public RestoreServiceRunner(IMSSqlServerRestoreService msSqlServerRestoreService,
            IMemoryStatusHandler memoryStatusHandler, ILogger logger)
        {
            _msSqlServerRestoreService = msSqlServerRestoreService;
            _memoryStatusHandler = memoryStatusHandler;
            _logger = logger;
            _cancellationTokensDictionary = new ConcurrentDictionary<Guid, CancellationTokenSource>();
        }

        /// <summary>
        /// Returns the id at once without waiting for the task, and exceptions from the run are
        /// logged, not rethrown. Because the finally deletes the status entry, status for this id
        /// can be queried only while the run is active.
        /// </summary>
        public Guid RunRestoreTask(List<PerformMsSqlRestoreRequest> restoreRequestList)
        {
            Guid restoreGuid = Guid.NewGuid();
            var cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            _cancellationTokensDictionary.TryAdd(restoreGuid, cancellationTokenSource);
            Task.Run(async () =>
            {
                try
                {
                    await _memoryStatusHandler.PrepareStatusEntry(restoreRequestList, restoreGuid);
                    await _msSqlServerRestoreService.InitRestore(restoreRequestList, restoreGuid, cancellationToken);
                }
                catch (Exception e)
                {
                    _logger.Error("{message}, {error}", "Error", e);
                }
                finally
                {
                    _cancellationTokensDictionary.TryRemove(restoreGuid, out var value);
                    await _memoryStatusHandler.DeleteProcessStatus(restoreGuid);
                }
            });

            return restoreGuid;
        }

        /// <summary>
        /// Signals the run's token and removes it from the map; an unknown or finished id does
        /// nothing. The background finally's TryRemove then finds no entry and returns false.
        /// </summary>
        public void CancelRestoreTask(Guid restoreGuid)
        {
            if (_cancellationTokensDictionary.ContainsKey(restoreGuid))
            {
                _cancellationTokensDictionary[restoreGuid].Cancel();
                _cancellationTokensDictionary.TryRemove(restoreGuid, out var value);
            }
        }

        private readonly IMSSqlServerRestoreService _msSqlServerRestoreService;
        private readonly IMemoryStatusHandler _memoryStatusHandler;
        private readonly ILogger _logger;
        private ConcurrentDictionary<Guid, CancellationTokenSource> _cancellationTokensDictionary;
    }
}
