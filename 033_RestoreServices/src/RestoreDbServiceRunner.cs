/*
 * Starts database restores in the background and lets callers cancel them by id. RunRestoreTask
 * registers a cancellation source under a new id in the state handler's shared dictionary and
 * prepares a status entry. Unless a process is already pending for the restore point, it records
 * the process and starts the restore service matching the DBMS type on a background task. The id
 * is returned before the restore finishes. CancelRestoreTask and CancelAllRestoreTask cancel and
 * remove entries from the same dictionary, and the background task removes its own entry and
 * status when it ends.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RestoreServices
{
    public class RestoreDbServiceRunner : IRestoreDbServiceRunner
    {
        private readonly ISqlServerRestoreService _sqlServerRestoreService;
        private readonly IPostgresRestoreService _postgresRestoreService;
        private readonly IRestoreProcessStateHandler _restoreProcessStateHandler;
        private readonly IMemoryStatusHandler _memoryStatusHandler;

        public RestoreDbServiceRunner(IRestoreProcessStateHandler restoreProcessStateHandler,
            IMemoryStatusHandler memoryStatusHandler,
            IPostgresRestoreService postgresRestoreService,
            ISqlServerRestoreService sqlServerRestoreService)
        {
            _restoreProcessStateHandler = restoreProcessStateHandler;
            _memoryStatusHandler = memoryStatusHandler;
            _postgresRestoreService = postgresRestoreService;
            _sqlServerRestoreService = sqlServerRestoreService;
        }

        public async Task<Guid> RunRestoreTask(List<DatabaseRestoreDefinition> restoreRequestList, long restorePointId, DbmsType dbmsType)
        {
            Guid restoreGuid = Guid.NewGuid();
            var cts = new CancellationTokenSource();
            var cancellationToken = cts.Token;
            // The source is registered first so the id can be cancelled as soon as it has been
            // handed out.
            _restoreProcessStateHandler.CancellationTokensDictionary.TryAdd(restoreGuid, cts);
            await _memoryStatusHandler.PrepareStatusEntry(restoreRequestList, restoreGuid);

            // When a process is already pending for this restore point, the new id is returned and
            // no restore is started.
            if (_restoreProcessStateHandler.CheckPendingDBProcesses(restorePointId))
                return restoreGuid;

            await _restoreProcessStateHandler.AddNewDbProcess(restoreRequestList, restoreGuid, restorePointId);
            _restoreProcessStateHandler.ClearCompletedProcesses();
            // The task is not awaited, so the caller gets the id at once and never sees restore
            // exceptions. Failures are only logged. A DBMS type other than SqlServer or Postgres
            // runs nothing, but cleanup still runs.
            _ = Task.Run(async () =>
            {
                try
                {
                    if (dbmsType == DbmsType.SqlServer)
                    {
                        await _sqlServerRestoreService.InitRestore(restoreRequestList, restoreGuid, cancellationToken);
                    }
                    else if (dbmsType == DbmsType.Postgres)
                    {
                        await _postgresRestoreService.InitRestore(restoreRequestList, restoreGuid, cancellationToken);
                    }
                }
                catch (Exception ex)
                {
                    global::Helpers.Logging.IbardLogManager.ApplicationWideLogger?.Error(ex, "{message} {restoreGuid} {exception}", "Restore failed", restoreGuid, ex);
                }
                finally
                {
                    // Cleanup runs on success, failure or cancellation. TryRemove does nothing if
                    // a cancel method has already removed the entry.
                    _restoreProcessStateHandler.CancellationTokensDictionary.TryRemove(restoreGuid, out _);
                    await _memoryStatusHandler.DeleteProcessStatus(restoreGuid);
                }
            });
            
            return restoreGuid;
        }

        /// <summary>
        /// Returns false for ids that are unknown or already cleaned up. Otherwise it signals the
        /// token that the running service received and drops the entry.
        /// </summary>
        public bool CancelRestoreTask(Guid restoreGuid)
        {
            if (!_restoreProcessStateHandler.CancellationTokensDictionary.ContainsKey(restoreGuid))
                return false;
            _restoreProcessStateHandler.CancellationTokensDictionary[restoreGuid].Cancel();
            _restoreProcessStateHandler.CancellationTokensDictionary.TryRemove(restoreGuid, out _);
            return true;
        }
        
        public void CancelAllRestoreTask()
        {
            // Each registered source is cancelled and then removed, so later calls to
            // CancelRestoreTask for these ids return false.
            foreach (var ctsKvp in _restoreProcessStateHandler.CancellationTokensDictionary)
            {
                ctsKvp.Value.Cancel();
                _restoreProcessStateHandler.CancellationTokensDictionary.TryRemove(ctsKvp.Key, out _);
            }
        }
    }
}
