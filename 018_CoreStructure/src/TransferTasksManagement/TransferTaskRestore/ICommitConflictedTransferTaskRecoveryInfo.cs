/*
 * Crash-recovery record that joins upload and temp-file details with a new local path, and is
 * finished through RecoverFinally given a handle.
 */
using GarraNia.Paths;
using CoreStructure.CrashRecovery;

namespace CoreStructure.TransferTasksManagement.TransferTaskRestore
{
	public interface ICommitConflictedTransferTaskRecoveryInfo : IUploadTransferTaskRecoveryInfo, ITempFileRecoveryInfo
	{
		IBardLocalPath NewPath { get; }

		void RecoverFinally(ICrashRecoveryInfoHandle crashHandle);
	}
}
