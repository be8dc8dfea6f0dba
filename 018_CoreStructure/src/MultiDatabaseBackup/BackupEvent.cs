/*
 * Codes for events and failures in a database backup run. Every member has an explicit value from
 * 0 to 40, so each code keeps its number regardless of order.
 */
namespace CoreStructure.MultiDatabaseBackup
{
	public enum BackupEvent
	{
		/// <summary>
		/// Unknown is 0, which is the default of any uninitialised BackupEvent and the default
		/// detailedReason in IDatabaseBackupInformationWriter.AddInformation.
		/// </summary>
		Unknown = 0,
		OutOfTempSpace = 1,
		CouldNotDeleteDumpFile = 2,
		ErrorGettingInformationAboutDatabaseTask = 3,
		TransferGroupNotFound = 4,
		UploadCancelledByTheUser = 5,
		UploadCancelledByNetworkErrors = 6,
		SendingFileError = 7,
		ErrorMakingDump = 8,
		ErrorRegisteringTransferGroup = 9,
		FileCompressionError = 10,
		ErrorRemovingBackupFile = 11,
		ErrorClosingTransferGroup = 12,
		ErrorRemovingCancellationToken = 13,
		ZipFileValidationFailed = 14,
		ErrorZippingDumpFile = 15,
		ErrorInformingMultiDatabaseTaskRunnerThatBackupHasFinished = 16,
		OutOfAccountSpace = 17,
		BackupFinishedWithErrors = 18,
		DifferentialBackupFailedException = 19,
		BackupFinishedOk = 20,
		BackupStarted = 21,
		DumpStarted = 22,
		SendingFileToBackendStarted = 23,
		FileCompressionStarted = 24,
		DatabaseNotFound = 25,
		ForcingFullBackup = 26,
		DatabaseIsZero = 27,
		ErrorDbIsZeroCheck = 28,
		IntegrityCheck = 29,
		IntegrityCheckError = 30,
		ServerConnection = 31,
		LocalBackupErrors = 32,
		BackupStepStarted_Verification = 33,
		BackupStepFinished_RsyncSendingStepOk = 34,
		BackupStepFinished_SourceFileAlreadyLocked = 35,
		BackupFinishedStep_ClosingTransferGroupOk = 36,
		ExceptionData = 37,
		ERROR = 38,
		CLEANUP = 39,
		NoLongerOnServer = 40,
	};
}
