/*
 * Tracks a restore's status keyed by Guid. An entry is prepared from the restore list, updated
 * with RestoreDbStatus values, read back as a RestoreProcessStatus and deleted.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices
{
    public interface IMemoryStatusHandler
    {
        Task PrepareStatusEntry(List<DatabaseRestoreDefinition> restoreList, Guid guid);
        Task UpdateStatus(RestoreDbStatus restoreDbStatus, Guid restoreGuid);
        Task DeleteProcessStatus(Guid restoreGuid);
        Task<RestoreProcessStatus> GetRestoreProcess(Guid guid);
    }
}
