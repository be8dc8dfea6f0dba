/*
 * State of one multi-database backup occurrence. It holds a list of process-information entries,
 * the occurrence identity, the remote task id, and counters for total, successful, warning and
 * failed tasks. It also offers writer methods and outcome queries: whether the account is out of
 * space and the SSN outcome. It inherits the transfer-group outcome provider and the writer
 * contract for DatabaseBackupProcessInformation.
 */
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevelLogic.TasksHelpers;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using CoreStructure.TransferTasksManagement;
using SynchDb;

namespace CoreStructure.MultiDatabaseBackup.Workflow.State
{
	public interface IBackupProcessInformationState : ITransferGroupOutcomeProvider, IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation>
	{
		List<DatabaseBackupProcessInformation> ProcessInformation { get; set; }
		MultiDbTaskOccurrenceIdentity MultiDatabaseBackupOccurrenceIdentity { get; set; }
		long BackupTaskRemoteId { get; set; }
		/// <summary>
		/// The counters are read-only here, so only the implementing object changes them.
		/// </summary>
		int TotalTasks { get; }
		int SuccessfullyEndedTasks { get; }
		int SucceededWithWarningsTasks { get; }
		int FailedTasks { get; }
		/// <summary>
		/// These re-declare the inherited writer methods with the same signatures, so one public
		/// method each satisfies both interfaces. Here detailerReason has no default, so calls
		/// through this interface pass both events.
		/// </summary>
		DatabaseBackupProcessInformation AddInformation(BackupEvent message, BackupEvent detailerReason);
		DatabaseBackupProcessInformation AddWarning(BackupEvent message);
		DatabaseBackupProcessInformation AddTechnicalReason(BackupEvent message);
		bool AccountOutOfSpace();
		SSNOutcome GetOutcome();
		DatabaseBackupProcessInformation AddGenericInformation(BackupEvent message, BackupEvent detailedReason, InformationType informationType);
	}
}
