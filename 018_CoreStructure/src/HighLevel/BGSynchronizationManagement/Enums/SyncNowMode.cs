namespace CoreStructure.HighLevel.BGSynchronizationManagement.Enums
{
    /// <seealso cref="ISynchronizationManager"/>
    public enum SyncNowMode
    {
        // Default: execute modifications towards (only) local and remote file generator domain
        Normal,
        // Omit check messages
        OnlyLocal,
        // Omit only modification far messages (messages towards remote file system generator)
        OnlyRestart,
        Soft,
        OnlyFiles,
        IncludeOffline,
        ForceTwoWayBoth,
        ForceTwoWayLocal
    }
}
