/*
 * Tries to resolve the target server's Version for a task Guid, asynchronously and with
 * cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CoreStructure.PostgreSQLBackup
{
    public interface IPostgresDumpToolsVersionResolver
    {
        Task<Version> TryResolveTargetServerVersion(Guid taskId, CancellationToken cancellationToken);
    }
}
