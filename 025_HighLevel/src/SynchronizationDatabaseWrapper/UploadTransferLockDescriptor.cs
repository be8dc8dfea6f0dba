/*
 * Rules for whether a new upload-transfer lock may join the held locks. A user operation, download
 * or other upload on an ancestor or descendant path refuses it; identical paths are not matched.
 * Walkers of other threads never refuse it. Instead they are passed to MonitorBlocker, and the
 * manager calls WaitForBlockers on the upload once it is granted.
 */
using GarraNia.Paths;

using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    internal class UploadTransferLockDescriptor : WaitingLockDescriptor
    {
        public UploadTransferLockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
            : base(remotePath, logger)
        {
        }

        public override bool InvokeBlockadeCheck(ILockDescriptor newLock)
        {
            return newLock.CheckBlockedBy(this);
        }

        public override bool CheckBlockedBy(SynchronizationWalkerLockDescriptor synchronizationWalkerLockDescriptor)
        {
            // A related walker of another thread does not refuse the upload; it is monitored so
            // the upload waits for it once granted. The upload's own thread's walkers are skipped.
            if (CreatingThread == synchronizationWalkerLockDescriptor.CreatingThread)
                return false;

            // This registration runs inside the manager's list lock, during the scan of held
            // locks. The Any scan stops at the first refusing lock, so walkers after it are not
            // registered, but the upload is then refused anyway.
            if (IsPathRelatedTo(synchronizationWalkerLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant))
            {
                MonitorBlocker(synchronizationWalkerLockDescriptor);
            }
            return false;
        }

        public override bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor)
        {
            return IsPathRelatedTo(operationLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor)
        {
            return IsPathRelatedTo(downloadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor)
        {
            return IsPathRelatedTo(uploadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }
    }
}
