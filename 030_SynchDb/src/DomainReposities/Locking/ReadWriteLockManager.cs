/*
 * Puts the table lock manager behind IDbAccessLockManager but ignores the lockOptions argument.
 * Every read or write lock covers only TableType.Files, so all callers contend on that one table's
 * locker.
 */
namespace SynchDb.DomainReposities.Locking
{
    internal class ReadWriteLockManager : IDbAccessLockManager
    {
        private readonly LockTableDbAccessLockManager _internal;

        public ReadWriteLockManager(NLog.ILogger logger)
        { 
            //the newest implementation:
            _internal = new LockTableDbAccessLockManager(logger);
        }

        public IDbLock EnterReadLock(ILockOptions lockOptions = null)
        {
            return _internal.EnterReadLock(BuildLockOptions());
        }

        public IDbLock EnterWriteLock(ILockOptions lockOptions = null)
        {
            return _internal.EnterWriteLock(BuildLockOptions());
        }

        private  ILockOptions BuildLockOptions()
            => new LockOptions(TableType.Files);
    }
  }
