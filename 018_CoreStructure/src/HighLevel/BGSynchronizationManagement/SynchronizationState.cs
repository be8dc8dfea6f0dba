namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    /// <summary>
    /// Stan synchronizacji wskazuje czy data synchronizacja nie została zapoczątkowana, lub czy
    /// jest obecnie wykonywana, lub też czy została już wykonana.
    /// </summary>
    public enum SynchronizationState : int
    {
        /// <summary>
        /// Values start at 1, so a zero value is not a defined state.
        /// </summary>
        NotInitalized = 1,
        Started = 2,
        Stopped = 3
    }
}
