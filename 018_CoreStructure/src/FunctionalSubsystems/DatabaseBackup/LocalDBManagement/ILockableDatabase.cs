/*
 * Hands out a database write lock, with a flag for locking immediately.
 */
namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    public interface ILockableDatabase
    {
        IDatabaseLock GetDatabaseWriteLock(bool lockImmediately);
    }
}
