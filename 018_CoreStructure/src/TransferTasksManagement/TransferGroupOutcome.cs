namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// How a transfer group ended. The local database keeps the value as one character
    /// (BackupTaskOccurences.Outcome), so each member is that character; None is the outcome of a
    /// group that has not ended.
    /// </summary>
    public enum TransferGroupOutcome
    {
        None = 'N',
        Success = 'S',
        Warning = 'W',
        Error = 'E',
        Cancelled = 'C',
        /// <summary>
        /// The run was a verification of the backup; the synchronization reads it to tell a run that
        /// found nothing to verify.
        /// </summary>
        Verify = 'V'
    }
}
