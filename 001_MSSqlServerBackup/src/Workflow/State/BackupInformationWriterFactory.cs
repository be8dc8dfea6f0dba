/*
 * Factory that wraps the given process information state in a new BackupStateWriter on each call,
 * so every writer it returns records into that same state object rather than keeping entries of
 * its own.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;

namespace MSSqlServerBackup.Workflow.State
{
    public class BackupInformationWriterFactory : IBackupInformationWriterFactory
    {
        public CoreStructure.MultiDatabaseBackup.IDatabaseBackupInformationWriter<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation> GetWriter(IBackupProcessInformationState internalInformationState)
        {
            return new BackupStateWriter(internalInformationState);
        }
    }
}
