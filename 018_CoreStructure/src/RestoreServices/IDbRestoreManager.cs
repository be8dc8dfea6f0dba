/*
 * Builds a DatabaseRestoreDefinition list from a DbRestoreRequest, a task id and a restore point.
 * That list type is what the restore runner and the restore service accept.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.RestoreServices
{
    public interface IDbRestoreManager
    {
        Task<List<DatabaseRestoreDefinition>> CreateDbRestoreList(DbRestoreRequest restoreRequest, Guid taskId, long restorePointId, CancellationToken cancellationToken);
    }
}
