namespace CoreStructure.HighLevel.BGSynchronizationManagement.Enums
{
    /// <seealso cref="IQuickFSTree"/>
    public enum QuickTreeAction
    {
        /// <summary>
        /// Remotelly is spelled this way in the member names; renaming them breaks anything that
        /// stores or serialises the names.
        /// </summary>
        None,
        ModifiedLocally,
        CreatedRemotelly,
        ModifiedRemotelly,
        DeletedRemotelly,
        DeletedLocally,
        SubtreeSuspected,
        Forbidden,
        CreatedLocally,
        Nothing = None,
        Create,
        Update,
        Check,
        Delete,
        Search,
        Add,
        Modify,
        ModifyTimestampAndSize,
        ActiveSearch,
        Exclude,
        NotifySilentlyForDelete,
        NotifySilentlyForDownload,
        TakeStructureInfo,
        // Observers set these under the names below; the changes trees read them under the ones
        // they alias.
        Added = Add,
        Modified = Modify,
        Removed = Delete,
        AddFile = Create,
        UpdateFile = Update,
        RemoveFile = Delete
    }
}
