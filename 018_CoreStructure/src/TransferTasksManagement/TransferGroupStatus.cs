namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// Where a transfer group stands. The local database keeps the value as one character
    /// (BackupTaskOccurences.Status), so each member is that character; a status never set is
    /// read back as Created.
    /// </summary>
    public enum TransferGroupStatus
    {
        Created = 'C',
        Set = 'S',
        InProgress = 'A',
        Passed = 'P'
    }
}
