/*
 * Holds a transfer group's detailed status and forwards ITransferInfo updates for it.
 */
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.MultiDatabaseBackup.Workflow.State
{
	public interface ITransferInformation
	{
		TransferGroupDetailedStatus Status { get; set; }
		void SendTransferInfo(MultiBackupTask.State.Model.TransferInfo.ITransferInfo transferInfo);
	}
}
