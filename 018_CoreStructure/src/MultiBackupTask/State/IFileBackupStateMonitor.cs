/*
 * Combines the multi-item state monitor with cancel and suspend flags, a running total of file
 * size, and an outcome for each transfer group. The monitor is keyed by Guid message ids and long
 * item ids and is fed ITransferInfo updates.
 */
using System;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.MultiBackupTask.State
{
	public interface IFileBackupStateMonitor : IMultiItemStateMonitor<Guid, long, Model.TransferInfo.ITransferInfo>, IStateChanged<Model.TransferInfo.ITransferInfo>
	{
	    bool IsCanceled { get; set; }
        bool IsSuspended { get; set; }
		void AddFileSize(long length);
		void SetOutcomeStatus(Guid transferGroupId, TransferGroupOutcome outcome);
	}
}
