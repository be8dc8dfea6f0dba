/*
 * Generic writer that records BackupEvent codes as information, warnings or technical reasons,
 * each returning a T. It also defines the InformationType enum that tags the entries.
 */
using CoreStructure.MultiDatabaseBackup.Workflow.State;

namespace CoreStructure.MultiDatabaseBackup
{
	public interface IDatabaseBackupInformationWriter<T>
	{
		T AddInformation(BackupEvent message, BackupEvent detailedReason = BackupEvent.Unknown);
		T AddWarning(BackupEvent message);
		T AddTechnicalReason(BackupEvent message);
		T AddGenericInformation(BackupEvent message, BackupEvent detailedReason, InformationType informationType);
	}

	/// <summary>
	/// Explicit values 0 to 5 fix each information kind's number.
	/// </summary>
	public enum InformationType
	{
		BackupEvent = 0,
		Warning = 1,
		Error = 2,
		TechnicalReason = 3,
		NotSet = 4,
		ThisExecution = 5
	}
}
