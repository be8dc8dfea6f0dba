/*
 * Collects the events, warnings and technical reasons of one database backup in an ordered list
 * and turns them into a single outcome. Every Add method builds a DatabaseBackupProcessInformation
 * of its type and passes it through AddToProcessInformation, which stamps the current task remote
 * id and occurrence identity onto the entry before appending it. GetOutcome ranks Error over
 * Warning over Success, and the four counters report that outcome as a total of one task.
 */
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
    public class BackupProcessInformationState : IBackupProcessInformationState, ITransferGroupOutcomeProvider,
        CoreStructure.MultiDatabaseBackup.IDatabaseBackupInformationWriter<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation>
    {
        /// <summary>
        /// Newtonsoft.Json reads and writes this through OldWorkflowPropertyConverter; the
        /// constructor starts it as an empty list.
        /// </summary>
        [JsonConverter(typeof(OldWorkflowPropertyConverter<List<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation>>))]
        public List<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation> ProcessInformation { get; set; }
        
        /// <summary>
        /// Assigned to each entry when it is added, so changing it later does not update entries
        /// already in the list.
        /// </summary>
        public MultiDbTaskOccurrenceIdentity MultiDatabaseBackupOccurrenceIdentity { get; set; }
        
        public long BackupTaskRemoteId { get; set; }

        public BackupProcessInformationState()
        {
            ProcessInformation = new List<CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation>();
        }

        public virtual CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddInformation(CoreStructure.MultiDatabaseBackup.BackupEvent message,
            CoreStructure.MultiDatabaseBackup.BackupEvent detailerReason)
        {
            return AddToProcessInformation(new CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation(CoreStructure.MultiDatabaseBackup.InformationType.BackupEvent, message,
                detailerReason));
        }

        public virtual CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddWarning(CoreStructure.MultiDatabaseBackup.BackupEvent message)
        {
            return AddToProcessInformation(new CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation(CoreStructure.MultiDatabaseBackup.InformationType.Warning, message));
        }

        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddTechnicalReason(CoreStructure.MultiDatabaseBackup.BackupEvent message)
        {
            return AddToProcessInformation(
                new CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation(CoreStructure.MultiDatabaseBackup.InformationType.TechnicalReason, message));
        }

        /// <summary>
        /// Subclasses can override this. Stamping happens here at add time, so each entry keeps the
        /// ids that were current when it was recorded.
        /// </summary>
        protected virtual CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddToProcessInformation(
            CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation information)
        {
            information.BackupTaskRemoteId = BackupTaskRemoteId;
            information.MultiDatabaseBackupOccurrenceIdentity = MultiDatabaseBackupOccurrenceIdentity;

            ProcessInformation.Add(information);

            return information;
        }

        /// <summary>
        /// True if any entry of any information type has OutOfAccountSpace as its Message; only
        /// Message is compared.
        /// </summary>
        public bool AccountOutOfSpace()
        {
            return ProcessInformation.Any(x => x.Message.Equals(CoreStructure.MultiDatabaseBackup.BackupEvent.OutOfAccountSpace));
        }

        /// <summary>
        /// Example: entries [Warning, Error] give Error, while [BackupEvent, TechnicalReason] give
        /// Success because only the Error and Warning types count; an empty list also gives
        /// Success.
        /// </summary>
        public SSNOutcome GetOutcome()
        {
            if (ProcessInformation.Any(x => x.InformationType == CoreStructure.MultiDatabaseBackup.InformationType.Error))
                return SSNOutcome.Error;

            if (ProcessInformation.Any(x => x.InformationType == CoreStructure.MultiDatabaseBackup.InformationType.Warning))
                return SSNOutcome.Warning;

            return SSNOutcome.Success;
        }
        
        /// <summary>
        /// The only method here that takes the information type as input, so in this class it is
        /// the one path that can record an Error entry.
        /// </summary>
        public CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation AddGenericInformation(CoreStructure.MultiDatabaseBackup.BackupEvent message, CoreStructure.MultiDatabaseBackup.BackupEvent detailedReason, CoreStructure.MultiDatabaseBackup.InformationType informationType)
        {
            return AddToProcessInformation(new CoreStructure.MultiDatabaseBackup.DatabaseBackupProcessInformation(informationType, message, detailedReason));
        }

        /// <summary>
        /// Exactly one of the three counters below is 1 for any list, since GetOutcome returns
        /// exactly one of the three outcomes.
        /// </summary>
        public int TotalTasks => 1;

        /// <summary>
        /// Each counter calls GetOutcome again, so every read scans the whole list.
        /// </summary>
        public int SuccessfullyEndedTasks => GetOutcome() == SSNOutcome.Success ? 1 : 0;

        public int SucceededWithWarningsTasks => GetOutcome() == SSNOutcome.Warning ? 1 : 0;

        public int FailedTasks => GetOutcome() == SSNOutcome.Error ? 1 : 0;
    }
}
