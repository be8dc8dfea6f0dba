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
        Download
    }
}
