/*
 * Contract for multi-database backup tasks. Tasks are addressed by a local numeric id and, for
 * edits, by an API Guid. It covers a permission check, and updates to schedule, retention, SSL
 * enforcement and local backup path. It also adds, updates and rescopes tasks, returning a local
 * id. Deletion works by local id or by remote backup task id. Batches run with optional backup
 * options, control actions go to one task, and a read-only listing is optionally filtered by ids.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup
{
    public interface IMultiDbTaskService
    {
        void VerifySqlBackupPermission(AddMultiDbTaskAPIModel multiDbBackupRequest);
        Task EditDbTaskSchedule(EditMultiTaskScheduleRequest editMultiTaskScheduleRequest, Guid taskId);
        Task UpdateRetention(ApiControllers.RetentionApiModel retentionApiModel, Guid taskId, CancellationToken cancellationToken);
        Task UpdateForceSslConnection(bool forceSslConnection, Guid taskId, CancellationToken cancellationToken);
        Task UpdateLocalBackupPath(string localBackupPath, Guid taskId, CancellationToken cancellationToken);

        Task<long> AddMultiTask(AddMultiDbTaskAPIModel request, CancellationToken cancellationToken);
        /// <summary>
        /// Takes both identifiers, the local id and the API Guid, and returns a long id.
        /// </summary>
        Task<long> UpdateMultiTask(long localId, Guid apiId, ApiControllers.UpdateMultiDbTaskAPIModel request, CancellationToken cancellationToken);
        Task<long> UpdateMultiTaskScope(long localId, Guid apiId, ScopeUpdateRequest scope, CancellationToken cancellationToken);

        Task DeleteMultiTask(long multiDbTaskLocalId, CancellationToken cancellationToken);
        Task DeleteBackupTask(long remoteBackupTaskId, CancellationToken cancellationToken);

        /// <summary>
        /// backupOptions defaults to null when the caller supplies none.
        /// </summary>
        Task<ITasksRunResults> RunMultiDbBackup(IList<long> multiDbBackupLocalIds, DBBackupOptions backupOptions = null);
        void TaskControlAction(long multiTaskLocalId, CoreStructure.TaskControlAction action);
        /// <summary>
        /// The id filter defaults to null.
        /// </summary>
        Task<List<MultiDbTaskInformation>> GetMultiDbTasksRO(List<long> multiDbTaskIds = null);
    }
}
