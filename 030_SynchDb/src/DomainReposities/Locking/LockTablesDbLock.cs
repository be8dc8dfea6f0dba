/*
 * Release side of the table locks. The base class keeps the lockers handed over by the lock
 * manager, and the read and write subclasses release each of them on Dispose.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace SynchDb.DomainReposities.Locking
{
    internal class LockTableDbLockBase
    {
        private readonly IList<ILocker> _semsToRelease;
        protected ILogger Logger { get; }
    
        public LockTableDbLockBase(IList<ILocker> semsToRelease, ILogger logger)
        {
            _semsToRelease = semsToRelease;
            Logger = logger;
        }

        /// <summary>
        /// Walks the list in its stored order, which is the reverse of the order the lockers were
        /// taken in.
        /// </summary>
        protected void ExitLocks(Action<ILocker> exitLockAction)
        {
            for (int i = 0; i < _semsToRelease.Count; i++)
            {
                exitLockAction(_semsToRelease[i]);
            }
        }
    }

    internal class ReadLockTablesDbLock : LockTableDbLockBase, IDbLock
    {
        public ReadLockTablesDbLock(IList<ILocker> semsToRelease, ILogger logger) : base(semsToRelease, logger) { }

        /// <summary>
        /// Dispose is the only release, so callers need a using block to keep an exception from
        /// leaving tables locked.
        /// </summary>
        public void Dispose()
        {
            ExitLocks(x => x.ExitReadLock());
        }
    }

    internal class WriteLockTablesDbLock : LockTableDbLockBase, IDbLock
    {
        public WriteLockTablesDbLock(IList<ILocker> semsToRelease, ILogger logger) : base(semsToRelease, logger) { }

        public void Dispose()
        {
            ExitLocks(x => x.ExitWriteLock());
        }
    }
}
