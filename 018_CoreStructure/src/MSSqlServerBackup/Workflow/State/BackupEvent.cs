/*
 * Enumerates the events a SQL Server backup run can report, from start and progress markers to
 * each kind of failure. Every member carries a Display attribute with a Name and a Description
 * string. The error members use strings prefixed MSSqlServerBackupError_ with separate _title and
 * _text endings, while the start and finish members reuse their own member name for both. Unknown
 * is pinned to 0, so it is the default value of the enum. It is also the value that
 * IDatabaseBackupInformationWriter.AddInformation uses for its detailed reason when none is given.
 */
using System.ComponentModel.DataAnnotations;

namespace MSSqlServerBackup.Workflow.State
{
    public enum BackupEvent
    {
        [Display(Name = "MSSqlServerBackupError_Unknown_title", Description = "MSSqlServerBackupError_Unknown_text")]
        Unknown = 0,

        /// <summary>
        /// Every member after Unknown is numbered implicitly in declaration order, so
        /// OutOfTempSpace is 1, CouldNotDeleteDumpFile is 2, and so on. Inserting or reordering a
        /// member shifts the numbers of all members below it, which changes any integer value that
        /// has already been stored or sent.
        /// </summary>
        [Display(Name = "MSSqlServerBackupError_OutOfTempSpace_title", Description = "MSSqlServerBackupError_OutOfTempSpace_text")]
        OutOfTempSpace,

        [Display(Name = "MSSqlServerBackupError_CouldNotDeleteDumpFile_title", Description = "MSSqlServerBackupError_CouldNotDeleteDumpFile_text")]
        CouldNotDeleteDumpFile,

        [Display(Name = "MSSqlServerBackupError_GettingDbInformation_title", Description = "MSSqlServerBackupError_GettingDbInformation_text")]
        ErrorGettingInformationAboutDatabaseTask,

        [Display(Name = "MSSqlServerBackupError_GroupNotFodedIn_title", Description = "MSSqlServerBackupError_GroupNotFodedIn_text")]
        TransferGroupNotFound,

        [Display(Name = "MSSqlServerBackupError_CancelledByTheUser_title", Description = "MSSqlServerBackupError_CancelledByTheUser_text")]
        UploadCancelledByTheUser,

        [Display(Name = "MSSqlServerBackupError_SendingError_title", Description = "MSSqlServerBackupError_SendingError_text")]
        SendingFileError,

        [Display(Name = "MSSqlServerBackupError_DumpError_title", Description = "MSSqlServerBackupError_DumpError_text")]
        ErrorMakingDump,

        [Display(Name = "MSSqlServerBackupError_RegisteringTransferGroup_title", Description = "MSSqlServerBackupError_RegisteringTransferGroup_text")]
        ErrorRegisteringTransferGroup,

        [Display(Name = "MSSqlServerBackupError_FileCompressionError_title", Description = "MSSqlServerBackupError_FileCompressionError_text")]
        FileCompressionError,

        [Display(Name = "MSSqlServerBackupError_ErrorRemovingBackupFile_title", Description = "MSSqlServerBackupError_ErrorRemovingBackupFile_text")]
        ErrorRemovingBackupFile, // "Backup file, which is located in cache, was not removed. Please remove it manually."

        [Display(Name = "MSSqlServerBackupError_ErrorClosingTransferGroup_title", Description = "MSSqlServerBackupError_ErrorClosingTransferGroup_text")]
        ErrorClosingTransferGroup,

        [Display(Name = "MSSqlServerBackupError_RemovingCancellationToken_title", Description = "MSSqlServerBackupError_RemovingCancellationToken_text")]
        ErrorRemovingCancellationToken,

        [Display(Name = "MSSqlServerBackupError_ZipFileValidationFailed_title", Description = "MSSqlServerBackupError_ZipFileValidationFailed_text")]
        ZipFileValidationFailed,

        [Display(Name = "MSSqlServerBackupError_ErrorZippingDumpFile_title", Description = "MSSqlServerBackupError_ErrorZippingDumpFile_text")]
        ErrorZippingDumpFile,

        [Display(Name = "MSSqlServerBackupError_ErrorInformingMultiDatabaseTaskRunner_title", Description = "MSSqlServerBackupError_ErrorInformingMultiDatabaseTaskRunner_title_text")]
        ErrorInformingMultiDatabaseTaskRunnerThatBackupHasFinished,

        [Display(Name = "MSSqlServerBackupError_OutOfAccountSpace_title", Description = "MSSqlServerBackupError_OutOfAccountSpace_text")]
        OutOfAccountSpace,

        [Display(Name = "MSSqlServerBackupError_BackupFinishedWithErrors_title", Description = "MSSqlServerBackupError_BackupFinishedWithErrors_text")]
        BackupFinishedWithErrors,

        [Display(Name = "MSSqlServerBackupError_DifferentialBackupFailed_title", Description = "MSSqlServerBackupError_DifferentialBackupFailed_text")]
        DifferentialBackupFailedException,

        /// <summary>
        /// From here on, the members mark normal start, progress and success rather than errors. In
        /// each of them, the Display Name and Description are both the member's own name.
        /// </summary>
        [Display(Name = "BackupFinishedOk", Description = "BackupFinishedOk")]
        BackupFinishedOk,

        [Display(Name = "BackupStarted", Description = "BackupStarted")]
        BackupStarted,

        [Display(Name = "DumpStarted", Description = "DumpStarted")]
        DumpStarted,

        [Display(Name = "SendingFileToBackendStarted", Description = "SendingFileToBackendStarted")]
        SendingFileToBackendStarted,

        /// <summary>
        /// Being last, FileCompressionStarted takes the highest implicit number, so a new member
        /// appended after it keeps all existing values unchanged.
        /// </summary>
        [Display(Name = "FileCompressionStarted", Description = "FileCompressionStarted")]
        FileCompressionStarted
    }
}
