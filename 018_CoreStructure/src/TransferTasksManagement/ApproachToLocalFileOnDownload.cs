namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// What to do with an existing local file or folder when downloading.
    /// </summary>
    public enum ApproachToLocalFileOnDownload
    {
        CreateNew,
        Overwrite,
        LeaveUnmodified,
        DeleteAndQuit
    }
}
