namespace RestoreServices.Enums
{
    /// <summary>
    /// Steps of a database restore, in the order a restore goes through them.
    /// </summary>
    public enum StepEnum
    {
        Start,
        CheckDb,
        DownloadDump,
        FullBackupFileDownload,
        DiffBackupFileDownload,
        FullBackupFileRestore,
        DiffBackupFileRestore,
        ClearnRestoreDir,
        End
    }
}
