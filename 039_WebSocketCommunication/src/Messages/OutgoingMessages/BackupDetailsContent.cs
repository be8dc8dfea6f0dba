using CoreStructure.TransferTasksManagement;
using WebSocketCommunication.Services;
using System;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
	public class BackupDetailsContent : IContentMessage
	{
		public BackupDetailsContent(TransferGroupType backupType, long backupId, 
			TransferGroupStatus backupStatus,TransferGroupDetailedStatus detailedBackupStatus,
			TransferGroupOutcome backupOutcome)
		{
			this.BackupType = BackupsMessagesHelper.GetBackupType(backupType);
			this.BackupId = backupId;
			// Status and outcome enums are sent as their underlying values cast to char, so enum
			// values must stay in char range.
			this.BackupStatus = (char)backupStatus;
			this.DetailedBackupStatus = (byte)detailedBackupStatus;
			this.BackupOutcome = (char)backupOutcome;

			// The start time is stamped with local server time only when the detailed status is
			// Transferring. Every other status sends a null start time.
			if (detailedBackupStatus == TransferGroupDetailedStatus.Transferring)
			{
				this.BackupStartTime = DateTime.Now;
			}
			else
			{
				this.BackupStartTime = null;
			}

		}

		public string BackupType { get; set; }
		public long BackupId { get;set; }
		public char BackupStatus { get;set; }
		public byte DetailedBackupStatus { get;set; }
		public char? BackupOutcome { get;set; }
		public DateTime? BackupStartTime { get; set; }
	}
}
