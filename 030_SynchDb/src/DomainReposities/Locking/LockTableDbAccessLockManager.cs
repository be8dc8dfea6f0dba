/*
 * Hands out database locks built from one reader-writer locker per TableType value. A request
 * names the tables it needs, or passes null to mean all of them. AcquireLocks takes the lockers in
 * ascending enum order and returns them reversed, and the IDbLock built from that list releases
 * them in that order when disposed. Waiting has no limit: each try times out after one second,
 * logs a warning and tries again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using NLog;
using NLog.Fluent;
using NLog.Targets;
using SynchDb.DomainReposities.Locking;


/// <summary>
/// Lock Manager class to lock database access when concurrent dbcommands are happening.
/// uses ReaderWriterLocks to allow for concurrent reads, but only one write.
/// </summary>
namespace SynchDb.DomainReposities.Locking
{
    internal sealed class LockTableDbAccessLockManager:IDbAccessLockManager
    {
        /// <summary>
        /// Filled once in the constructor and never replaced, so every caller shares the same
        /// locker for a given table.
        /// </summary>
        private readonly ImmutableSortedDictionary<TableType, ILocker> _synchroForTable;

        private readonly ILogger _logger;
        /// <summary>
        /// One second, that is 1000 ms; a single try waits this long before the warning is logged
        /// and the try is repeated.
        /// </summary>
        private readonly int LOCK_TIMEOUT_MS = (int)TimeSpan.FromSeconds(1).TotalMilliseconds;


        internal LockTableDbAccessLockManager(ILogger logger)
        {
            _logger = logger;
            Dictionary<TableType, ILocker> temp = new Dictionary<TableType, ILocker>();
            foreach (object value in Enum.GetValues(typeof(TableType)))
            {
                temp.Add((TableType)value, new LockerRWL(value.ToString()));
            }

            _synchroForTable = temp.ToImmutableSortedDictionary();
        }

        /// <summary>
        /// Sorting by the enum's integer value makes every caller take its tables in the same
        /// order, so two callers do not end up each holding a table the other waits for. For
        /// example, a request for tables with values 2 and 0 locks 0 first, then 2.
        /// </summary>
        private IList<TableType> SortedTables(ILockOptions options)
        {
            if(options == null)
            {
                //null options => lock all tables!
                options = LockOptions.LockAllOptions();
            }
            return options.TablesToLock.OrderBy(x => (int)x).ToList();
        }
       

        public IDbLock EnterReadLock(ILockOptions lockOptions = null)
        {
            var locksNeedsToRelease = AcquireLocks(lockOptions, synchroForTable =>
            {
                while (!synchroForTable.EnterReadLock(LOCK_TIMEOUT_MS)) { LogInformationCouldNotTakeLock(synchroForTable, "read"); }
                LogInformationLogTaken(synchroForTable, "read");
            });
           

            return new ReadLockTablesDbLock( locksNeedsToRelease, _logger);
        }
    
        public IDbLock EnterWriteLock(ILockOptions lockOptions = null)
        {
            var locksNeedsToRelease = AcquireLocks(lockOptions, synchroForTable =>
            {
                while (!synchroForTable.EnterWriteLock(LOCK_TIMEOUT_MS)) { LogInformationCouldNotTakeLock(synchroForTable, "write"); }
                LogInformationLogTaken(synchroForTable, "write");
            });
          
            return new WriteLockTablesDbLock( locksNeedsToRelease, _logger);
        }

        private void LogInformationLogTaken(ILocker synchroForTable, string lockType)
        {
        }

        private void LogInformationCouldNotTakeLock(ILocker synchroForTable, string lockType)
        {
            _logger.Warn("{message} {table} {lockType} {waitingTimeMs}", "Could not enter lock", lockType, synchroForTable,  LOCK_TIMEOUT_MS);
        }

        private IList<ILocker> AcquireLocks(ILockOptions options, Action<ILocker> takeLockAction)
        {
            var sortedTables = SortedTables(options);

            for (int j = 0; j < sortedTables.Count; j++)
            {
                var tableType = sortedTables[j];
                takeLockAction(_synchroForTable[tableType]);
            }

            // Reversed so that disposing releases the last-taken table first: with 0 then 2 taken,
            // 2 is released before 0.
            return sortedTables.Reverse().Select(tableType => _synchroForTable[tableType]).ToList();
        }
    }
}
