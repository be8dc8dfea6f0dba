namespace CoreStructure.RestoreServices.RestoreState.Enums
{
    /// <summary>
    /// Steps of a restore, roughly in the order they run: download, unpack, restore, verify,
    /// delete.
    /// </summary>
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

        // The names the restore state, the steps and the progress handlers give the same steps.
        Download = FileDownload,
        Extraction = FileUnpack,
        CreateDatabase = FullBackupDownload, FullDownload = FullBackupDownload, DownloadBackupFull = FullBackupDownload,
        RestoreDifferentialDump = DifferentialBackupDownload, DiffDownload = DifferentialBackupDownload, DownloadBackupDiff = DifferentialBackupDownload,
        RestoreTransactionLog = TransactionLogBackupDownload, LogDownload = TransactionLogBackupDownload, DownloadBackupLog = TransactionLogBackupDownload,
        FinalProgress = FullBackupRestore, Full = FullBackupRestore, RestoreDbFull = FullBackupRestore, RestoreFull = FullBackupRestore,
        FinalDifferentialProgress = DifferentialBackupRestore, Diff = DifferentialBackupRestore, RestoreDbDiff = DifferentialBackupRestore,
        RestoreDiff = DifferentialBackupRestore, BackupDiff = DifferentialBackupRestore,
        FinalLogProgress = TransactionLogBackupRestore, Log = TransactionLogBackupRestore, RestoreDbLog = TransactionLogBackupRestore, RestoreLog = TransactionLogBackupRestore,
        RunIntegrityCheck = DatabaseVerification, CheckDb = DatabaseVerification, CheckDbPostgres = DatabaseVerification,
        DeleteContainer = FileDeletion,
        Restore = RecoveryDatabase
    }
}
