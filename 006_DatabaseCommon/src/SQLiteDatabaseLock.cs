/*
 * Key for a LockableDatabase. AcquireLock calls the database's LockDatabase with this key and
 * marks the key held. Dispose calls ReleaseDatabaseLock only while the key is held and then clears
 * the flag, so a second Dispose does nothing.
 */
using System;

using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;

namespace DatabaseCommon
{
  [Serializable()]
  public class SQLiteDatabaseLock : IDatabaseLock, IDisposable
  {
    private LockableDatabase _database = null;
    private bool _databaseLocked = false;
    public SQLiteDatabaseLock(LockableDatabase database)
    {
      _database = database;
    }

    public void AcquireLock()
    {
      _database.LockDatabase(this);
      _databaseLocked = true;
    }

    public void Dispose()
    {
      if (_database != null && _databaseLocked)
      {
        _database.ReleaseDatabaseLock(this);
        _databaseLocked = false;
      }
    }
  }
}
