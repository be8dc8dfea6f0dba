using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;

namespace MSSqlServerBackup.Workflow.State
{
    /// <summary>
    /// Forwards every call to the wrapped state object, adding nothing of its own.
    /// </summary>
    public class BackupStateWriter : IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation>
    {
        private readonly IBackupProcessInformationState _backupProcessInformationState;

        public BackupStateWriter(IBackupProcessInformationState backupProcessInformationState)
        {
            _backupProcessInformationState = backupProcessInformationState;
        }

        public DatabaseBackupProcessInformation AddInformation(BackupEvent message, BackupEvent detailedReason)
        {
            var information = _backupProcessInformationState.AddInformation(message, detailedReason);

            return information;
        }

        public DatabaseBackupProcessInformation AddWarning(BackupEvent message)
        {
            var information = _backupProcessInformationState.AddWarning(message);

            return information;
        }
        
        public DatabaseBackupProcessInformation AddTechnicalReason(BackupEvent message)
        {
            var information = _backupProcessInformationState.AddTechnicalReason(message);

            return information;
        }
        
        public DatabaseBackupProcessInformation AddGenericInformation(BackupEvent message, BackupEvent detailedReason, InformationType informationType)
        {
            var information = _backupProcessInformationState.AddGenericInformation(message, detailedReason, informationType);

            return information;
        }
    }
}
