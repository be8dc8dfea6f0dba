using GarraNia.Paths;
using NLog;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    /// <summary>
    ///     This descriptor is to be used when we want to perform actions while waiting to
    ///     gain lock.
    /// </summary>
    internal abstract class WaitingLockDescriptor : LockDescriptor
    {
        // we count to avoid the situation when one of the blockers was already disposed, but
        // there are still other blockers using this element
        private readonly object _blockersLock = new object();
        /// <summary>
        /// Number of walker locks still blocking this path; only read or changed while holding
        /// _blockersLock.
        /// </summary>
        private int _blockersCount = 0;

        /// <summary>
        /// Makes Dispose run its body once even when called from several threads.
        /// </summary>
        private readonly ThreadSafeDisposeController _disposeController = new ThreadSafeDisposeController();

        public WaitingLockDescriptor(IBardVisualRemotePath remotePath, ILogger logger)
            : base(remotePath, logger)
        {
        }

        /// <summary>
        ///     Method waits for all the synchronization walker locks which are blocking the IbardPath.
        /// </summary>
        internal void WaitForBlockers()
        {
            lock (_blockersLock)
            {
                // With no blockers left there is nothing to wait for, so the caller returns at
                // once without entering Monitor.Wait.
                if (_blockersCount > 0)
                {
                    // wait will release the locked object
                    // waking will result in immediate release of blocking
                    System.Threading.Monitor.Wait(_blockersLock);
                }

                // A single wake-up is enough: PulseAll is sent only when the count reaches zero or
                // on Dispose, and Dispose also zeroes the count.
                return;
            }
        }

        /// <summary>
        /// The count is raised before subscribing, so a blocker disposed right after subscription
        /// cannot drive the count below the number of live blockers.
        /// </summary>
        protected void MonitorBlocker(SynchronizationWalkerLockDescriptor synchronizationWalkerLockDescriptor)
        {
            lock (_blockersLock)
            {
                _blockersCount++;
            }

            synchronizationWalkerLockDescriptor.Disposed += HandleSynchronizationWalkerLockDisposed;
        }

        private void HandleSynchronizationWalkerLockDisposed(object sender,
            SynchronizationWalkerLockDescriptor.DisposedEventArgs e)
        {
            lock (_blockersLock)
            {
                // unsubscribe as soon as possible so GC could collect synchronization
                (sender as SynchronizationWalkerLockDescriptor).Disposed -= HandleSynchronizationWalkerLockDisposed;
                _blockersCount--;
                // Waiters are woken only by the last blocker; e.g. with three blockers, the first
                // two disposals leave the count at 2 and then 1, and no waiter wakes.
                if (_blockersCount == 0)
                {
                    System.Threading.Monitor.PulseAll(_blockersLock);
                }
            }
        }

        public override void Dispose()
        {
            // Disposal of the base runs first; then every waiter is released, so no thread stays
            // in WaitForBlockers on a disposed descriptor.
            if (_disposeController.CheckFirstTime())
            {
                base.Dispose();
                lock (_blockersLock)
                {
                    _blockersCount = 0;
                    System.Threading.Monitor.PulseAll(_blockersLock);
                }
            }
        }
    }
}
