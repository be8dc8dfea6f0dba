/*
 * Adds a settable transfer group Guid to a transfer task's recovery record.
 */
using System;
using CoreStructure.CrashRecovery;

namespace CoreStructure.TransferTasksManagement.TransferTaskRestore
{
	public interface IUploadTransferTaskRecoveryInfo : ITransferTaskRecoveryInfo
	{
		Guid TransferGroup { get; set; }
	}
}
