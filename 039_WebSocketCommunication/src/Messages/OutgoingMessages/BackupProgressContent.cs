/*
 * Carries byte-level backup progress to clients as read-only values fixed at construction. The
 * backup type enum is turned into its message string by BackupsMessagesHelper.
 */
using CoreStructure.TransferTasksManagement;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
	public class BackupProgressContent : IContentMessage
	{
		public BackupProgressContent(TransferGroupType backupType, long backupId,
			long totalBackupBytes, long transferredBytes)
		{
			this.BackupType = BackupsMessagesHelper.GetBackupType(backupType);
			this.BackupId = backupId;
			this.TotalBackupBytes = totalBackupBytes;
			// Both byte counts are stored as passed, with no check that transferred stays within
			// total.
			this.TransferredBytes = transferredBytes;
		}

		public string BackupType { get; }
		public long BackupId { get; }
		public long TotalBackupBytes { get; }
		public long TransferredBytes { get; }
	}
}
