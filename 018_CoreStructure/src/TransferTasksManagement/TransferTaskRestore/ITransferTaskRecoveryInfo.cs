/*
 * Crash-recovery record of a transfer: its local path, its remote path and its TransferAction.
 */
using System;
using GarraNia.Paths;
using CoreStructure.CrashRecovery;

namespace CoreStructure.TransferTasksManagement.TransferTaskRestore
{
	public interface ITransferTaskRecoveryInfo : ICrashRecoveryInfo
	{
		IBardLocalPath LocalPath { get; }
		IBardVisualRemotePath RemotePath { get; }

		TransferAction Action { get; }
	}
}
