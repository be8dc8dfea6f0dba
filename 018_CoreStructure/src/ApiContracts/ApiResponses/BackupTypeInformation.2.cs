namespace CoreStructure.ApiContracts.ApiResponses
{
    /// <summary>
    /// Wraps a backup type; it can only be set in the constructor.
    /// </summary>
    public class BackupTypeInformation
    {
        public BackupTypeEnum BackupType { get; private set; }
        public BackupTypeInformation(BackupTypeEnum backupType)
        {
            BackupType = backupType;
        }
    }
}
