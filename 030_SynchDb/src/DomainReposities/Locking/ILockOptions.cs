/*
 * Describes a lock request as the list of table types to lock.
 */
using System.Collections.Generic;

namespace SynchDb.DomainReposities.Locking
{
    public interface ILockOptions
    {
        IList<TableType> TablesToLock { get; }
    }
}
