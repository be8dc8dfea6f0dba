/*
 * Enter and exit calls for read and write locks, exposed as separate methods.
 */
namespace CoreStructure.MultiDatabaseBackup
{
	public interface IServiceLevelLockManager
	{
		void EnterReadLock();
		void EnterWriteLock();
		void ExitReadLock();
		void ExitWriteLock();
	}
}
