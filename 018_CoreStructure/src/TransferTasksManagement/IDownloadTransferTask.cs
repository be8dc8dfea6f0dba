/*
 * Download transfer task that raises SynchronizationLockAcquired for subscribers.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public interface IDownloadTransferTask : ITransferTask
    {
        event EventHandler<SynchronizationLockAcquiredEventArgs> SynchronizationLockAcquired;
    }
}
