 /*
  * Hands out read or write database locks for the tables named in the lock options.
  */
 namespace SynchDb.DomainReposities.Locking
{
    public interface IDbAccessLockManager
    {
        IDbLock EnterReadLock(ILockOptions lockOptions);

        IDbLock EnterWriteLock(ILockOptions lockOptions);
    }
}
