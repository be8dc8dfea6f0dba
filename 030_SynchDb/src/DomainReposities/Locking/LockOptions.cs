/*
 * Holds the set of tables a lock manager should lock. The constructors take one, two, three or
 * five tables, and LockAllOptions lists every TableType value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SynchDb.DomainReposities.Locking
{
    public class LockOptions : ILockOptions
    {

        private readonly List<TableType> _tablesToLock;

        /// <summary>
        /// Each read builds a new list with duplicates removed, so LockOptions(Files, Files) yields
        /// one entry, and changes to the returned list do not reach this object.
        /// </summary>
        public IList<TableType> TablesToLock { get => _tablesToLock.Distinct().ToList(); }

        private LockOptions()
        {
            _tablesToLock = new List<TableType>();

            // Adds every value TableType defines, so the all-tables set grows with the enum
            // without edits here.
            foreach (object value in Enum.GetValues(typeof(TableType)))
            {
                _tablesToLock.Add((TableType)value);
            }
        }

        public LockOptions(TableType tableToLock1)
        {
            _tablesToLock = new List<TableType> { tableToLock1 };
        }

        public LockOptions(TableType tableToLock1, TableType tableToLock2)
        {
            _tablesToLock = new List<TableType> { tableToLock1, tableToLock2 };
        }

        public LockOptions(TableType tableToLock1, TableType tableToLock2, TableType tableToLock3)
        {
            _tablesToLock = new List<TableType> { tableToLock1, tableToLock2, tableToLock3 };
        }
        public LockOptions(TableType tableToLock1, TableType tableToLock2, TableType tableToLock3, TableType tableToLock4, TableType tableToLock5)
        {
            _tablesToLock = new List<TableType> { tableToLock1, tableToLock2, tableToLock3, tableToLock4, tableToLock5 };
        }

        public static LockOptions LockAllOptions()
        {
            return new LockOptions();
        }
    }
}
