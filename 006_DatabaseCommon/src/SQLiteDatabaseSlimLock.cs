/*
 * Key for a SlimLockableDatabase. AcquireLock calls LockDatabase and marks the key held. Dispose
 * calls ReleaseDatabaseLock only while held and clears the flag, so it releases at most once per
 * acquisition and skips keys never acquired.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using System;

namespace DatabaseCommon
{
  [Serializable()]
  public class SQLiteDatabaseSlimLock : IDatabaseLock, IDisposable
  {
    private SlimLockableDatabase _database = null;
    private bool _databaseLocked = false;
    public SQLiteDatabaseSlimLock(SlimLockableDatabase database)
    {
      _database = database;
    }

    public void AcquireLock()
    {
      _database.LockDatabase();
      _databaseLocked = true;
    }

    public void Dispose()
    {
      if (_database != null && _databaseLocked)
      {
        _database.ReleaseDatabaseLock();
        _databaseLocked = false;
      }
    }
  }
}
