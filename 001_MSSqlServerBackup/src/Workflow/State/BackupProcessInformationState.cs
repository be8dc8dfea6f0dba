using System.Collections.Generic;
using System.Linq;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Helpers;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;
using Newtonsoft.Json;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using SynchDb;

namespace MSSqlServerBackup.Workflow.State
{
    /// <summary>
    /// Collects the progress, warning and error entries of one database backup and turns them into
    /// an outcome for a group of exactly one task.
    /// </summary>
    public class BackupProcessInformationState : IBackupProcessInformationState, ITransferGroupOutcomeProvider,
        IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation>
    {
        /// <summary>
        /// The converter lets this list be read from workflow data stored in an older shape.
        /// </summary>
        [JsonConverter(typeof(OldWorkflowPropertyConverter<List<DatabaseBackupProcessInformation>>))]
        public List<DatabaseBackupProcessInformation> ProcessInformation { get; set; }
        
        public MultiDbTaskOccurrenceIdentity MultiDatabaseBackupOccurrenceIdentity { get; set; }
        
        public long BackupTaskRemoteId { get; set; }

        public BackupProcessInformationState()
        {
            ProcessInformation = new List<DatabaseBackupProcessInformation>();
        }

        public virtual DatabaseBackupProcessInformation AddInformation(BackupEvent message,
            BackupEvent detailerReason)
        {
            return AddToProcessInformation(new DatabaseBackupProcessInformation(InformationType.Message, message,
                detailerReason));
        }

        public virtual DatabaseBackupProcessInformation AddWarning(BackupEvent message)
        {
            return AddToProcessInformation(new DatabaseBackupProcessInformation(InformationType.Warning, message));
        }

        public DatabaseBackupProcessInformation AddTechnicalReason(BackupEvent message)
        {
            return AddToProcessInformation(
                new DatabaseBackupProcessInformation(InformationType.TechnicalReason, message));
        }

        /// <summary>
        /// Every entry is stamped with the current task id and occurrence identity, so set those
        /// before adding entries.
        /// </summary>
        protected virtual DatabaseBackupProcessInformation AddToProcessInformation(
            DatabaseBackupProcessInformation information)
        {
            information.BackupTaskRemoteId = BackupTaskRemoteId;
            information.MultiDatabaseBackupOccurrenceIdentity = MultiDatabaseBackupOccurrenceIdentity;

            ProcessInformation.Add(information);

            return information;
        }

        public bool AccountOutOfSpace()
        {
            return ProcessInformation.Any(x => x.Message.Equals(BackupEvent.NotEnoughStorageSpace));
        }

        /// <summary>
        /// Errors take precedence over warnings, and an empty list counts as success.
        /// </summary>
        public SSNOutcome GetOutcome()
        {
            if (ProcessInformation.Any(x => x.InformationType == InformationType.Error))
                return SSNOutcome.Failed;

            if (ProcessInformation.Any(x => x.InformationType == InformationType.Warning))
                return SSNOutcome.SucceededWithWarnings;

            return SSNOutcome.Succeeded;
        }
        
        public DatabaseBackupProcessInformation AddGenericInformation(BackupEvent message, BackupEvent detailedReason, InformationType informationType)
        {
            return AddToProcessInformation(new DatabaseBackupProcessInformation(informationType, message, detailedReason));
        }

        /// <summary>
        /// This state always describes a single task, so exactly one of the three counters below is
        /// 1.
        /// </summary>
        public int TotalTasks => 1;

        public int SuccessfullyEndedTasks => GetOutcome() == SSNOutcome.Succeeded ? 1 : 0;

        public int SucceededWithWarningsTasks => GetOutcome() == SSNOutcome.SucceededWithWarnings ? 1 : 0;

        public int FailedTasks => GetOutcome() == SSNOutcome.Failed ? 1 : 0;
    }
}
