/*
 * Runs write delegates under an SQLiteDatabaseLock key. When no key is passed, it makes an
 * acquired key and disposes it once the delegate returns. When a key is passed, it acquires that
 * key and leaves disposal to the caller.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;

namespace DatabaseCommon
{
  public class LockableDatabase : ILockableDatabase
  {
    public delegate void WriteMethod();
    public void PerformDBWriteOperation(IDatabaseLock dbKey, WriteMethod method)
    {
      // The void form wraps the delegate so that it returns true, letting both forms share the
      // generic path.
      PerformDBWriteOperation<bool>(dbKey, () => { method(); return true; });
    }

    public delegate T WriteMethod<T>();
    public T PerformDBWriteOperation<T>(IDatabaseLock dbKey, WriteMethod<T> method)
    {
      if (dbKey == null)
      {
        // The using block disposes the new key even when the delegate throws.
        using (dbKey = GetDatabaseWriteLock(true))
        {
          return method();
        }
      }
      else
      {
        // The caller keeps ownership of a passed key; it is not disposed here.
        dbKey.AcquireLock();
        return method();
      }
    }

    public void LockDatabase(IDatabaseLock dbKey)
    {
    }

    public void ReleaseDatabaseLock(IDatabaseLock dbKey)
    {
    }

    public IDatabaseLock GetDatabaseWriteLock(bool lockImmediately)
    {
      SQLiteDatabaseLock dbKey = new SQLiteDatabaseLock(this);
      if (lockImmediately)
      {
        dbKey.AcquireLock();
      }
      return dbKey;
    }
  }
}
