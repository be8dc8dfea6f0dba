namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    public enum QuickTreeAction : int
    {
        /// <summary>
        /// No action, file is synced.
        /// </summary>
        None = 0,
        /// <summary>
        /// File modified locally and needs to be sent.
        /// </summary>
        ModifiedLocally = 1,
        /// <summary>
        /// File was created on the remote server and needs to be downloaded.
        /// </summary>
        CreatedRemotelly = 2,
        /// <summary>
        /// File was modified on the remote server and needs to be downloaded.
        /// </summary>
        ModifiedRemotelly = 3,
        /// <summary>
        /// File was deleted remotely and needs to be deleted locally.
        /// </summary>
        DeletedRemotelly = 4,
        /// <summary>
        /// File was deleted locally and needs to be deleted remotely.
        /// </summary>
        DeletedLocally = 5,
        /// <summary>
        /// This informs that there is no action required to be taken, however subtree is suspected to have changes
        /// deeper in it. Thus it must be investigated with subroot console listing commands.
        /// </summary>
        SubtreeSuspected = 6,

        /// <summary>
        /// This informs that current node is not accessible for the synchronization process.
        /// </summary>
        Forbidden = 7
    }
}
