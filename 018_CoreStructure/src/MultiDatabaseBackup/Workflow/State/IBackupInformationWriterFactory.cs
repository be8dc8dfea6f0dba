/*
 * Builds an information writer for DatabaseBackupProcessInformation that is bound to the given
 * process-state object.
 */
namespace CoreStructure.MultiDatabaseBackup.Workflow.State
{
	public interface IBackupInformationWriterFactory
	{
		IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> GetWriter(IBackupProcessInformationState internalInformationState);
	}
}
