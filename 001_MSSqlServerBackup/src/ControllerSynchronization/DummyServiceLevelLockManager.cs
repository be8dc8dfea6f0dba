/*
 * Implements the service-level lock interface with empty methods, so entering or exiting a read or
 * write lock never blocks, throws or keeps state.
 */
using CoreStructure.MultiDatabaseBackup;

namespace MSSqlServerBackup.ControllerSynchronization
{
    public class DummyServiceLevelLockManager : IServiceLevelLockManager
    {
        public void EnterReadLock()
        {
        }

        public void EnterWriteLock()
        {
        }

        public void ExitReadLock()
        {
        }

        public void ExitWriteLock()
        {
        }
    }
}
