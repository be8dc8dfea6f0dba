/*
 * Chooses a writer for backup process information from its internal state.
 */
namespace MSSqlServerBackup.Workflow.State
{
    public interface IBackupInformationWriterFactory
    {
        IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> GetWriter(BackupProcessInformationState internalInformationState); 
    }
}
