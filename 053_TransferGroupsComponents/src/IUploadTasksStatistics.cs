/*
 * Declares a contract for creating, finding and checking transfer groups of several kinds: general
 * groups chosen by a TransferGroupType, database-backup, file and two-way-synchronization groups,
 * all tied to a source connection. Most creation methods come in pairs, one of which takes a Guid
 * so the caller supplies the group's identifier. It also exposes start-up calls, fresh Guid
 * generation, and an upload-session-stopped event with a public method for raising it.
 */
using System;
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using SynchDb;

namespace TransferGroupsComponents {
	public interface IUploadTasksStatistics {
		void Start();

		void EnsureStarted();

		Guid GenerateNewTaskGuid();

		ITransferGroup CreateTransferGroup(ISourceConnection connection, TransferGroupType transferGroupType);

		ITransferGroup CreateTransferGroup(Guid transferGroup, ISourceConnection connection);

		ITransferGroup CreateDbTransferGroup(long backupId,
			ISourceConnection connection,
			IStateChanged<ITransferInfo> multiTaskStateChanged,
			IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter,
			MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId);

		ITransferGroup GetTransferGroup(Guid transferGroupId);

		ITransferGroup CreateDbTransferGroup(Guid transferGroup,
			long backupId,
			ISourceConnection connection,
			IStateChanged<ITransferInfo> multiTaskStateChanged,
			IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter,
			MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId);

		ITransferGroup CreateFilesTransferGroup(long backupId,
			ISourceConnection connection,
			ProcessProgressActivitiesToolkit multiTaskStateChanged,
			MultiDbTaskOccurrenceIdentity multiTaskOccurrenceIdentity);

		ITransferGroup CreateFilesTransferGroup(Guid transferGroup,
			long fileId,
			ISourceConnection connection,
			ProcessProgressActivitiesToolkit multiTaskStateChanged,
			MultiDbTaskOccurrenceIdentity multiTaskOccurrenceIdentity);

		ITransferGroup CreateTwoWaySynchronizationTransferGroup(long backupId, ISourceConnection connection);

		ITransferGroup CreateTwoWaySynchronizationTransferGroup(Guid transferGroupGuid, long backupId, ISourceConnection sourceConnection);

		/// <summary>
		/// Besides the group, it hands back a preparing handle through the out parameter.
		/// </summary>
		ITransferGroup FindFileTransferGroup(long fileId, out ITransferGroupPreparingHandle preparingHandle);
		bool ExistsTransferGroup(Guid guid);

		bool ExistsTransferId(Guid guid);

		/// <summary>
		/// Gives one DateTime for the oldest transfer task under the given drive root string.
		/// </summary>
		DateTime GetOldestTransferTask(string driveRootString);
		event EventHandler<EventArgs> UploadSessionStopped;
		void OnUploadSessionStopped();
		/// <summary>
		/// Maps each Guid to the concrete TransferGroup type, not ITransferGroup.
		/// </summary>
		IDictionary<Guid, TransferGroup> GetAllTransferGroups();
	}
}
