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
        CreatedLocally
    }
}
