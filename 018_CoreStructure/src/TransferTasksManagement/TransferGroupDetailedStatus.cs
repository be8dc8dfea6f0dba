namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// The step a transfer group is at. Stored as an integer in the local database and sent to
    /// the server as one byte.
    /// </summary>
    public enum TransferGroupDetailedStatus
    {
        None = 0,
        Analyzing = 1,
        Compresion = 2,
        ConnectingToSQLServer = 3,
        MakingDump = 4,
        LocalBackup = 5,
        WaitingForTransfer = 6,
        Transferring = 7,
        PostProcessing = 8,
        Successful = 9,
        Error = 10
    }
}
