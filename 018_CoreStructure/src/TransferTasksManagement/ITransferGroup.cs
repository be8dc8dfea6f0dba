/*
 * A group of transfer tasks identified by a Guid, with a shared log, source connection, outcome,
 * status and byte totals. Tasks are added, deleted or listed by id. Obsolescence is checked and
 * announced through GroupObsoleted. Confirmations of the SSN report, transfer information and
 * backup process information all pass through the group.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using GarraNia.Paths;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferGroup
    {
        Guid TransferGroupId { get; }
        Guid? MultiTaskApiId { get; }

        ITransferGroupLog Log { get; }

        ISourceConnection SourceConnection { get; set; }

        TransferGroupOutcome Outcome { get; }
        TransferGroupStatus Status { get; }
        /// <summary>
        /// Unlike Outcome and Status, the detailed status has a setter, so code outside the group
        /// can change it.
        /// </summary>
        TransferGroupDetailedStatus DetailedStatus { get; set; }

        bool Obsoleted { get; }
        event EventHandler<EventArgs> GroupObsoleted;

        void AddTransferTask(ITransferTask task);
        void DeleteTransferTask(Guid transferId);
        void SetOutcome(TransferGroupOutcome outcome);
        /// <summary>
        /// Returns a Dictionary keyed by transfer id, the same Guid that DeleteTransferTask takes.
        /// </summary>
        Dictionary<Guid, ITransferTask> GetAllTransferTask();
        ITransferGroupPreparingHandle CreatePreparingHandle();

        void CheckGroupObsoletion();

        bool OnReportSSNActConfirmed();
        bool OnReportSSNFulfillmentConfirmed(ITransferLogSummary summary);

        void SetTransferProcessInformationOutcomeProvider(ITransferGroupOutcomeProvider outcomeProvider);

        long TransferGroupTotalBytes { get; }
        long TransferGroupSentBytes { get; }

        void SaveInformation(IBardLocalPath filePath, LogEventType eventType, string eventId);
        void SetInformationWriter(IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> writer);

        void SendTransferInfo(MultiBackupTask.State.Model.TransferInfo.ITransferInfo info);
        /// <summary>
        /// The task argument is optional and defaults to null.
        /// </summary>
        void SendTransferInfoWithIssueReason(IssueReason issueReason, IssueType issueType, ITransferTask transferTask = null);
    }
}
