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
        DeleteAndQuit,
        /// <summary>
        /// Continues a partial download that an earlier attempt of the same task left on disk.
        /// </summary>
        Resume,
        /// <summary>
        /// The synchronization's name for keeping the local element and creating the new one beside it.
        /// </summary>
        KeepBoth = CreateNew
    }
}
