/*
 * Contract for a service-wide reader/writer lock, where each Enter call is paired with the
 * matching Exit.
 */
namespace ApiControllers
{
    public interface IServiceLevelLockManager
    {
        void EnterReadLock();

        void EnterWriteLock();

        void ExitReadLock();

        void ExitWriteLock();
    }
}
