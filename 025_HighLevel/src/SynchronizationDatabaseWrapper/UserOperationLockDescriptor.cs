/*
 * Lock for a user operation on a subtree, and the strictest kind. Any held user operation,
 * download or upload on an ancestor, descendant or the same path refuses it. Related walkers of
 * other threads do not refuse it. They are monitored instead, and TryAcquireOn waits for them
 * after the grant. BlockingLock keeps the first held lock whose path matched, for use in the
 * refusal log and exception.
 */
using System;

using CoreStructure.HighLevel.Exceptions;

using GarraNia.Paths;

using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    internal class UserOperationLockDescriptor : WaitingLockDescriptor
    {
        public LockDescriptor BlockingLock { get; private set; }

        private UserOperationLockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
            : base(remotePath, logger)
        {
        }

        public static IDisposable TryAcquireOn(VirtualFilesystemLocksManager treeLocksManager, IBardVisualRemotePath remotePath, ILogger logger)
        {
            var lockDescriptor = new UserOperationLockDescriptor(remotePath, logger);
            var pathLockKeeper = treeLocksManager.TryAcquireLock(lockDescriptor);
            // A refusal always leaves BlockingLock set, because the refusing check went through
            // IsPathRelatedTo below. The descriptor is already disposed by this point, and only
            // its recorded fields are read.
            if (pathLockKeeper == null)
            {
                logger.Info("Debug data: another lock is {0}, created by thread {1}, created at {2}",
                    lockDescriptor.BlockingLock.GetType(), lockDescriptor.BlockingLock.CreatingThread, lockDescriptor.BlockingLock.CreatedAt);
                throw new SynchronizationSubtreeIsLockedException(remotePath, lockDescriptor.BlockingLock.Path);
            }
            lockDescriptor.WaitForBlockers();
            return pathLockKeeper;
        }

        /// <summary>
        /// This hides the base method, so every check in this class records the first related lock.
        /// That may be a walker that was only monitored, rather than the lock that refused.
        /// </summary>
        private bool IsPathRelatedTo(LockDescriptor otherLock, Ancestry checkedRelation)
        {
            var result = base.IsPathRelatedTo(otherLock, checkedRelation);
            if (result && BlockingLock == null)
            {
                BlockingLock = otherLock;
            }
            return result;
        }

        public override bool InvokeBlockadeCheck(ILockDescriptor newLock)
        {
            return newLock.CheckBlockedBy(this);
        }

        public override bool CheckBlockedBy(SynchronizationWalkerLockDescriptor synchronizationWalkerLockDescriptor)
        {
            // Walkers of the creating thread are neither monitored nor recorded as BlockingLock.
            if (CreatingThread == synchronizationWalkerLockDescriptor.CreatingThread)
                return false;

            if (IsPathRelatedTo(synchronizationWalkerLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant | Ancestry.Equal))
            {
                MonitorBlocker(synchronizationWalkerLockDescriptor);
            }
            return false;
        }

        public override bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor)
        {
            return IsPathRelatedTo(operationLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant | Ancestry.Equal);
        }

        public override bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor)
        {
            return IsPathRelatedTo(downloadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant | Ancestry.Equal);
        }

        public override bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor)
        {
            return IsPathRelatedTo(uploadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant | Ancestry.Equal);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
