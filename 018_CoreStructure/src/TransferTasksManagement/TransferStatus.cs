namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// State of one transfer task: it waits in its queue, transfers, may be paused, and ends
    /// completed, stopped (cancelled or failed) or hibernated (set aside to be run again later).
    /// </summary>
    public enum TransferStatus
    {
        Waiting,
        Transferring,
        Paused,
        Completed,
        Committed,
        Stopped,
        Hibernated
    }
}
