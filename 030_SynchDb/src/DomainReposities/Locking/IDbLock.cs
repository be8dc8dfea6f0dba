using System;

namespace SynchDb.DomainReposities.Locking
{
    /// <summary>
    /// A lock taken through IDbAccessLockManager on some tables; disposing it releases them.
    /// </summary>
    public interface IDbLock : IDisposable
    {
    }
}
