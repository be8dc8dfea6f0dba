/*
 * Checks, asynchronously and with cancellation, whether the given root ids belong to a restore
 * point of a task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
    public interface IFilesRestoreHelper
    {
        Task CheckIfRootsBelongToRestorePoint(List<long> roots, System.Guid taskId, long restoreId, CancellationToken cancellationToken);
    }
}
