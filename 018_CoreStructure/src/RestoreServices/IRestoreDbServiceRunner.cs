/*
 * Launches a database restore for a definition list, a restore point and a DbmsType, and returns
 * the Guid that CancelRestoreTask later takes. CancelAllRestoreTask needs no Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace CoreStructure.RestoreServices
{
    public interface IRestoreDbServiceRunner
    {
        Task<Guid> RunRestoreTask(List<DatabaseRestoreDefinition> restoreRequestList, long restorePointId, DbmsType dbmsType);
        bool CancelRestoreTask(Guid restoreGuid);
        void CancelAllRestoreTask();
    }
}
