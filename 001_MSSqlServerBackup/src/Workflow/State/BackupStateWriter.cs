/*
 * Writer that forwards every add call unchanged to the process information state it was given and
 * returns that state's result. Entries therefore land in the state's own list, and when the state
 * is a BackupProcessInformationState they are stamped there with its task id and occurrence
 * identity. It stores nothing itself, and writers created over the same state all append to one
 * shared record.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;

namespace MSSqlServerBackup.Workflow.State
{
    public class BackupStateWriter : CoreStructure.MultiDatabaseBackup.IDatabaseBackupInformationWriter<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation>
    {
        private readonly IBackupProcessInformationState _backupProcessInformationState;

        public BackupStateWriter(IBackupProcessInformationState backupProcessInformationState)
        {
            _backupProcessInformationState = backupProcessInformationState;
        }

        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddInformation(CoreStructure.MultiDatabaseBackup.BackupEvent message, CoreStructure.MultiDatabaseBackup.BackupEvent detailedReason)
        {
            return _backupProcessInformationState.AddInformation(message, detailedReason);
        }

        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddWarning(CoreStructure.MultiDatabaseBackup.BackupEvent message)
        {
            return _backupProcessInformationState.AddWarning(message);
        }
        
        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddTechnicalReason(CoreStructure.MultiDatabaseBackup.BackupEvent message)
        {
            return _backupProcessInformationState.AddTechnicalReason(message);
        }
        
        /// <summary>
        /// The information type is passed through, so this is the writer's only way to record an
        /// Error entry or any other chosen type.
        /// </summary>
        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddGenericInformation(CoreStructure.MultiDatabaseBackup.BackupEvent message, CoreStructure.MultiDatabaseBackup.BackupEvent detailedReason, CoreStructure.MultiDatabaseBackup.InformationType informationType)
        {
            return _backupProcessInformationState.AddGenericInformation(message, detailedReason, informationType);
        }
    }
}
