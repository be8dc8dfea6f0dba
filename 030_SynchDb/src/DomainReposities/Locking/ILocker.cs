/*
 * Read-write lock contract. Its enter methods take an optional millisecond timeout, default 0, and
 * return a bool.
 */
namespace SynchDb.DomainReposities.Locking
{
    internal interface ILocker
    {
        bool EnterWriteLock(int milliseconds = 0);
        bool EnterReadLock(int milliseconds = 0);

        void ExitReadLock();

        void ExitWriteLock();
    }
}
