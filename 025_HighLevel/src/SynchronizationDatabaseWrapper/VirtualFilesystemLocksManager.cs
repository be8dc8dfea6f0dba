/*
 * Keeps the granted tree locks in one list guarded by one lock object. TryAcquireLock asks every
 * held lock, by double dispatch, whether the new one is blocked. On a refusal it disposes the new
 * descriptor and returns null. Otherwise it adds the descriptor and returns a ResourceKeeper,
 * whose first Dispose removes and disposes the descriptor under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    internal class VirtualFilesystemLocksManager
    {
        private readonly List<ILockDescriptor> _pathLocks = new List<ILockDescriptor>();
        private readonly object _listLockObject = new object();

        public IDisposable TryAcquireLock(ILockDescriptor newLock)
        {
            ILockDescriptor currentLock = newLock;
            try
            {
                lock (_listLockObject)
                {
                    var blockingLock = _pathLocks.Any(existingLock => existingLock.InvokeBlockadeCheck(newLock));
                    if (blockingLock)
                    {
                        newLock.Dispose();
                        return null;
                    }

                    // The keeper's constructor runs the add at once, still inside the list lock,
                    // so the check and the insert form one step for other callers.
                    var lockAcquisitor = new ResourceKeeper(() => { _pathLocks.Add(currentLock); }, () =>
                    {
                        lock (_listLockObject)
                        {
                            _pathLocks.Remove(currentLock);
                            currentLock.Dispose();
                        }
                    });

                    return lockAcquisitor;
                }
            }
            catch
            {
                newLock.Dispose();
                throw;
            }
        }
    }
}
