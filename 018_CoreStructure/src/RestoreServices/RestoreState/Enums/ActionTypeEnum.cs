/*
 * Step kinds for restore progress. Download and Extraction equal FileDownload (0) and FileUnpack
 * (4). Because of that, a switch cannot list both names of one value, and ToString may print
 * either name.
 */
namespace CoreStructure.RestoreServices.RestoreState.Enums
{
    public enum ActionTypeEnum
    {

        FileDownload,
        FullBackupDownload,
        DifferentialBackupDownload,
        TransactionLogBackupDownload,
        FileUnpack,
        FullBackupRestore,
        DifferentialBackupRestore,
        TransactionLogBackupRestore,
        DatabaseVerification,
        FileDeletion,
        Copy,
        Decryption,
        RecoveryDatabase,

        // The names the files restore gives the same steps.
        Download = FileDownload,
        Extraction = FileUnpack
    }
}
