/*
 * Starts a database restore from a list of DatabaseRestoreDefinition entries under a caller-chosen
 * Guid. The restore can be cancelled by token and yields a SingleDbOutput.
 */
using CoreStructure.ApiContracts.ApiRequests;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Threading;

namespace CoreStructure.RestoreServices
{
    public interface IDatabaseRestoreService
    {
        Task<SingleDbOutput> InitRestore(List<DatabaseRestoreDefinition> restoreRequest, Guid restoreGuid, CancellationToken cancellationToken);
    }
}
