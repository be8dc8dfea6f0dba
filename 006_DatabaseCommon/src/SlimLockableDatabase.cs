/*
 * Serializes write work with one ReaderWriterLockSlim in its default no-recursion mode, handing it
 * out through SQLiteDatabaseSlimLock keys. Write operations run a delegate under a key. When no
 * key is passed and the calling thread already holds the write lock, the delegate runs directly,
 * so nested writes do not re-enter the lock.
 */
using System;
using System.Threading;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;

namespace DatabaseCommon
{
  public class SlimLockableDatabase : ILockableDatabase
  {
    private readonly ReaderWriterLockSlim _slimLock = new ReaderWriterLockSlim();

    public delegate void WriteMethod();
    public void PerformDBWriteOperation(IDatabaseLock dbKey, WriteMethod method)
    {
      PerformDBWriteOperation<bool>(dbKey, () => { method(); return true; });
    }

    public delegate T WriteMethod<T>();
    /// <summary>
    /// With a caller's key, the key is acquired but not disposed here, so the caller must dispose
    /// it to exit the lock.
    /// </summary>
    public T PerformDBWriteOperation<T>(IDatabaseLock dbKey, WriteMethod<T> method)
    {
      if (dbKey == null)
      {
        if (_slimLock.IsWriteLockHeld) return method();
        using (dbKey = GetDatabaseWriteLock(true))
        {
          return method();
        }
      }
      else
      {
        dbKey.AcquireLock();
        return method();
      }
    }

    public T PerformDBWriteOperationNew<T>(IDatabaseLock dbKey, Func<T> writeToDbFunc)
    {
      if (dbKey == null)
      {
        if (_slimLock.IsWriteLockHeld) return writeToDbFunc();
        using (dbKey = GetDatabaseWriteLock(true))
        {
          return writeToDbFunc();
        }
      }
      else
      {
        // Unlike PerformDBWriteOperation, this disposes a passed key afterwards, releasing the
        // lock when the delegate returns or throws.
        dbKey.AcquireLock();
        using (dbKey)
        {
          return writeToDbFunc();
        }
      }
    }

    public void PerformDBWriteOperationNew(IDatabaseLock dbKey, Action writeToDbAction)
    {
      PerformDBWriteOperationNew<bool>(dbKey, () => { writeToDbAction(); return true; });
    }

    public void LockDatabase()
    {
      // IsWriteLockHeld is per thread, so a second acquire on the same thread skips entering and
      // avoids a recursion exception.
      if (!_slimLock.IsWriteLockHeld) _slimLock.EnterWriteLock();
    }

    public void ReleaseDatabaseLock()
    {
      // Must run on the thread that entered the lock; otherwise ExitWriteLock throws
      // SynchronizationLockException.
      _slimLock.ExitWriteLock();
    }

    public IDatabaseLock GetDatabaseWriteLock(bool lockImmediately)
    {
      SQLiteDatabaseSlimLock dbKey = new SQLiteDatabaseSlimLock(this);
      if (lockImmediately)
      {
        dbKey.AcquireLock();
      }
      return dbKey;
    }
  }
}
