/*
 * Four backup kinds with default numbering: Full is 0, Differential 1, Transaction 2, Incremental
 * 3.
 */
namespace Communication.BackupTasks
{
	public enum BackupTypeEnum
	{
		Full,
		Differential,
		Transaction,
		Incremental
	}
}
