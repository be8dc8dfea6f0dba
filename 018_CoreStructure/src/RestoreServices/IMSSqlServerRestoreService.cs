/*
 * Starts an asynchronous SQL Server restore for a list of requests under a given restore Guid. The
 * caller can stop it through the CancellationToken, and the documented exceptions cover login
 * failure, a missing file and a bad argument.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.RestoreServices
{
    public interface IMSSqlServerRestoreService
    {
        /// <exception cref="ApiClient.Exceptions.LoginFailedException"></exception>
        /// <exception cref="ApiClient.Exceptions.FileNotFoundException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        Task InitRestore(List<PerformMsSqlRestoreRequest> restoreRequest, System.Guid restoreGuid,
            CancellationToken cancellationToken);
    }
}
