/*
 * Crash-recovery record that adds a temporary local file path.
 */
using GarraNia.Paths;
using CoreStructure.CrashRecovery;

namespace CoreStructure.TransferTasksManagement.TransferTaskRestore
{
	public interface ITempFileRecoveryInfo : ICrashRecoveryInfo
	{
		IBardLocalPath TmpPath { get; }
	}
}
