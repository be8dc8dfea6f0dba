namespace Helpers
{
    /// <summary>
    /// FileBackupOptions contains options for file backup
    /// </summary>
    public static class FileBackupOptions
    {
        /// <summary>
        /// Package <see cref="BackupPackageSize"/> is the size of the package
        /// uploaded to the cloud. The higher the value the  the fewer requests
        /// are sent to backend, but the more memory is consumed (and older
        /// mobile devices might not like that)
        /// </summary>
        public const int BackupPackageSize = 1000;

        /// <summary>
        /// File backup version used in transfer tasks
        /// </summary>
        public const int FileBackupVersion = 2;
    }
}
