using System;

namespace BaseStructures
{
    /// <summary>
    /// Flags, so values combine; Synchronized is 0 and means no flag is set.
    /// </summary>
    [Serializable]
    [Flags]
    public enum LastTransferStatus
    {
        Synchronized = 0,
        /// <summary>
        /// For example, ModifiedLocally | ModifiedRemotelly equals 17.
        /// </summary>
        ModifiedLocally = 1 << 0,
        DeletedLocally = 1 << 1,
        DeletedRemotelly = 1 << 2,
        CreatedRemotelly = 1 << 3,
        ModifiedRemotelly = 1 << 4,
        CreatedLocally = 1 << 5,
        /// <summary>
        /// The flags that the synchronization observers and the local database set; Initial is a
        /// row with no flag yet.
        /// </summary>
        Initial = 0,
        ExistsInDB = 1 << 6,
        WaitingToUpload = 1 << 7,
        WaitingToRecursiveUpload = 1 << 8,
        WaitingToDownload = 1 << 9,
        WaitingToVerifyForDownload = 1 << 10,
        MarkedForDeletion = 1 << 11,
        MissingOnBackupServer = 1 << 12,
        RestoreFlag = 1 << 13,
        Failure = 1 << 14,
        Unchecked = 1 << 15,
        TransmittedToServer = 1 << 16,
        TransmittedToClient = 1 << 17,
        OnlyMetadataUpdatedWaitingForNotAttemptedFileStatus = 1 << 18,
        DirNeedsContentRefresh = 1 << 19,
        NotDeletedLocally = 1 << 20
    }
}
