namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// What an upload serves: a backup process or a two-way synchronization; Download marks a
    /// transfer from the cloud.
    /// </summary>
    public enum TransferType
    {
        Backup,
        Sync,
        Download,
        /// <summary>
        /// The database backup's name for the upload of its dump, which serves a backup.
        /// </summary>
        Upload = Backup
    }
}
