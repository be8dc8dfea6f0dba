/*
 * Decides whether a new download-transfer lock may join the locks already held on the tree. A
 * download is refused only by a held user operation or upload whose path is an ancestor or
 * descendant of its own. Walkers and other downloads never refuse it.
 */
using GarraNia.Paths;

using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    internal class DownloadTransferLockDescriptor : LockDescriptor
    {
        public DownloadTransferLockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
            : base(remotePath, logger)
        {
        }

        public override bool InvokeBlockadeCheck(ILockDescriptor newLock)
        {
            return newLock.CheckBlockedBy(this);
        }

        public override bool CheckBlockedBy(SynchronizationWalkerLockDescriptor synchronizationWalkerLockDescriptor)
        {
            return false;
        }

        public override bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor)
        {
            // Identical paths are not matched here, because Equal is left out of the relation
            // flags.
            return IsPathRelatedTo(operationLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor)
        {
            return false;
        }

        public override bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor)
        {
            return IsPathRelatedTo(uploadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }
    }
}
