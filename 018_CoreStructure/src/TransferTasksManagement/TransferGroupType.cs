namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// What a transfer group transfers. The local database keeps the value as one character
    /// (BackupTaskOccurences.BackupType), so each member is that character.
    /// </summary>
    public enum TransferGroupType
    {
        Undefined = 'U',
        FileBackup = 'F',
        Database = 'D',
        TwoWaySynchronization = 'T'
    }
}
