/*
 * Base of every tree-lock descriptor: it holds the locked remote path, the creating thread's
 * managed id and the local creation time. The lock manager calls InvokeBlockadeCheck on each held
 * lock. That lock then calls the new lock's CheckBlockedBy overload picked by its own static type.
 * Each subclass therefore states, per held-lock type, whether a new lock of its kind is refused.
 */
using System;
using GarraNia.Paths;
using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    [System.Diagnostics.DebuggerDisplay("{this.GetType().Name} @ {Path}")]
    internal abstract class LockDescriptor : ILockDescriptor
    {
        protected readonly ILogger _logger;
        public IBardVisualRemotePath Path { get; private set; }
        public int CreatingThread { get; private set; }
        public DateTime CreatedAt { get; private set; }

        public abstract bool InvokeBlockadeCheck(ILockDescriptor newLock);
        public abstract bool CheckBlockedBy(SynchronizationWalkerLockDescriptor blockingLockDescriptor);
        public abstract bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor);
        public abstract bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor);
        public abstract bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor);

        protected LockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
        {
            _logger = logger;
            Path = remotePath;
            // Other descriptors compare this id so that locks taken on the same thread can skip
            // each other.
            CreatingThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            CreatedAt = DateTime.Now;
        }

        protected bool IsPathRelatedTo(LockDescriptor otherLock, Ancestry checkedRelation)
        {
            return Path.IsInRelationTo(otherLock.Path, checkedRelation);
        }
        
        public virtual void Dispose(){}
    }
}
