/*
 * Lock held by a synchronization walker on one element, with the rules for whether a new walker
 * may join the held locks. Disposing it raises the Disposed event at most once, so subscribers
 * learn that the walker has left the tree.
 */
using System;
using Helpers;
using GarraNia.Paths;
using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    internal class SynchronizationWalkerLockDescriptor : LockDescriptor
    {
        public SynchronizationWalkerLockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
            : base(remotePath, logger)
        {
        }

        public event EventHandler<DisposedEventArgs> Disposed
        {
            add { _disposed.AddHandler(value); }
            remove { _disposed.RemoveHandler(value); }
        }

        private ThreadSafeDisposeController _disposeController = new ThreadSafeDisposeController();
        private ThreadSafeEventWrapper<DisposedEventArgs> _disposed = new ThreadSafeEventWrapper<DisposedEventArgs>();
        protected virtual void OnDisposed(DisposedEventArgs e)
        {
            _disposed.Raise(this, e);
        }

        public override bool InvokeBlockadeCheck(ILockDescriptor newLock)
        {
            return newLock.CheckBlockedBy(this);
        }

        public override bool CheckBlockedBy(SynchronizationWalkerLockDescriptor synchronizationWalkerLockDescriptor)
        {
            // Walkers created on the same thread never block each other, whatever their paths.
            if(CreatingThread == synchronizationWalkerLockDescriptor.CreatingThread)
                return false;
            return IsPathRelatedTo(synchronizationWalkerLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor)
        {
            // A held user operation also blocks a new walker on the very same path, unlike
            // transfers and other walkers.
            return IsPathRelatedTo(operationLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant | Ancestry.Equal);
        }

        public override bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor)
        {
            return IsPathRelatedTo(downloadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor)
        {
            return IsPathRelatedTo(uploadTransferLockDescriptor, Ancestry.Ancestor | Ancestry.Descendant);
        }

        public override void Dispose()
        {
            // The manager disposes the descriptor while holding its list lock, so Disposed
            // handlers run under that lock. This is also reached when a new walker is refused. The
            // guard keeps a repeated Dispose from raising the event twice.
            if (_disposeController.CheckFirstTime())
            {
                base.Dispose();
                OnDisposed(new DisposedEventArgs());
            }
        }

        public class DisposedEventArgs : EventArgs
        {
        }
    }
}
