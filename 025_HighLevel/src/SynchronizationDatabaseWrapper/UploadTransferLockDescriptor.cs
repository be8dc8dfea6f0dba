using GarraNia.Paths;

using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    /// <summary>
    /// Blocks on related walkers only through waiting: it records them and reports not blocked.
    /// </summary>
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
            // A related walker does not refuse the upload; it is monitored so the upload can wait
            // for it later.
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
