/*
 * Starts a restore from a request list and returns a Guid, which CancelRestoreTask then takes to
 * cancel it.
 */
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiRequests;
using System;

namespace CoreStructure.RestoreServices
{
    public interface IRestoreServiceRunner
    {
        Guid RunRestoreTask(List<PerformMsSqlRestoreRequest> restoreRequestList);
        void CancelRestoreTask(Guid restoreGuid);
    }
}
