/*
 * Numeric codes used by both ends of the protocol: ErrorCodes holds result codes and PackageTypes
 * the type tag of each package, which ReceiveAsyncWorker casts a received tag to before choosing
 * how to handle it. Both enums are marked Serializable and give every member an explicit value.
 * The numbers, not the names or the declaration order, decide the meaning, so renumbering a member
 * changes which handling a given tag or code selects.
 */
using System;

namespace RSyncLib
{
    /*
         * 0 - OK (no error)
         * 1000 - No access, authentication needed
         * 1001 - authorization failed
         */

    [Serializable]
    public enum ErrorCodes
    {
        /// <summary>
        /// Backed by the default int type. Zero is the only success value, and every failure code
        /// is 1000 or higher.
        /// </summary>
        Ok = 0,
        AuthenticationFailed = 1000,
        AuthorizationFailed = 1001,
        FileNotFound = 1002,
        FileLocked = 1003,
        FileAlreadyExists = 1004,
        FileReadError = 1005,
        FileAccessDenied = 1006,
        UserOrAccountNotExist = 1007,
        QuotaExceeded = 1008, UserDirectoryNotFound = 1009,
        AccountExpired = 1010,
        ProtocolViolation = 1011,
        AccountNotActivated = 1012,
        FolderLocked = 1013,
        CannotShareSynchronizedFile = 1014,
        OperationNotPermitted = 1015,
        SynchronizationRootNotFound = 1016,
        SynchronizationRootAlreadyExists = 1017,
        CannotShareToSelf = 1018,
        CannotShareTwoFilesWithEqualNameToOneUser = 1019,
        FileVersionNotFound = 1020,
        FileUnderVersionControl = 1021,
        DatabaseBackupNotFound = 1022,
        SystemNotFound = 1023,
        NoAccesToSystem = 1024,
        OnlyDeletePermission = 1025,
        GroupNotFound = 1026,
        ScheduleNotFound = 1027,
        TransferGroupNotFound = 1028,
        ThumbNotAvaliable = 1029,
        RecursiveDeleteNotSupported = 1030,
        FileRevisionMismatch = 1031,
        FileIsSpecialViolation = 1032,
        TransferLimitExceeded = 1033,
        FileHashInconsistent = 1034,
        FileSizeExceeded = 1035,
        DatabaseBackupsNumberExceeded = 1036,

         /// <summary>
         /// InternalError stands apart at 1100, which leaves 1037 to 1099 unassigned; a new code
         /// needs a number that is not already taken.
         /// </summary>
         InternalError = 1100

    }


    /// <summary>
    /// Backed by ushort, so every value must fit between 0 and 65535; the largest here is 16003.
    /// </summary>
    [Serializable]
    public enum PackageTypes:
        ushort
    {
        /// <summary>
        /// Members are grouped by feature, not sorted by value, and some later groups use lower
        /// numbers than earlier ones, such as 4999 and 4998, which are below 5000.
        /// </summary>
        AuthorizationPackage = 5000,
        OperationSuccessfulPackage = 5001,
        FileHashPackage = 5002,
        DataSizePackage = 5003,
        FileDataPackage = 5004,
        ErrorPackage = 5005,

        /// <summary>
        /// These three are the delta-transfer packages. While file data is being received,
        /// ReceiveAsyncWorker also accepts DeflatedWriteFileChunkPackage and CancelUploadPackage
        /// and rejects every other tag.
        /// </summary>
        CopyFileChunkPackage = 5006,
        WriteFileChunkPackage = 5007,
        ChecksumsListPackage = 5008,
        AddFilePackageV2 = 5009,
        OverwriteFilePackageV2 = 5010,
        AddDirectoryPackageV2 = 5011,
        OverwriteDirectoryPackageV2 = 5012,
        DeleteFilesPackage = 5013,

        //download files
        DownloadFilePackage = 5014,
        DownloadFileByPartsPackage = 5015,
        FilePartRequestPackage = 5016,
 
        //media thumbnails 
        UploadThumbPackage = 5017,
        ChangeFileNamePackage = 5018,

        //upload file
        CancelUploadPackage = 5310,

        //V3 packages
        AddFilePackageV3 = 5330,
        OverwriteFilePackageV3 = 5331,
        AddDirectoryPackageV3 = 5332,
        OverwriteDirectoryPackageV3 = 5333,

        //Sharing files
        ShareFileWithUserPackage = 5370,
        UnshareFileWithUserPackage = 5371,
        UnshareFileWithAllUsersPackage = 5372,


        //V4 packages
        SidAuthorizationPackage = 4999,
        AddFilePackageV4 = 5430,
        OverwriteFilePackageV4 = 5431,
        AddDirectoryPackageV4 = 5432,
        OverwriteDirectoryPackageV4 = 5433,

        AddSynchronizedFilePackage = 5434,
        AddSynchronizedDirectoryPackage = 5435,
        AddEmptyDamagedFilePackage = 5436,

        //move file
        MoveFilePackage = 5450,

        //file synchronization
        AddSynchronizationRootPackageV1 = 5480,
        RemoveSynchronizationRootPackage = 5481,

        //file versioning
        DownloadPreviousFileVersionPackage = 5521,
        DeletePreviousFileVersionPackage = 5541,
        DeleteAllPreviousVersionsPackage = 5542,

        TurnOnFileVersioningPackage = 5561,
        TurnOffFileVersioningPackage = 5562,

        //Ping to server
        PingPackage = 4998,

        //Database backup
        AddDatabaseBackupFilePackage = 5631,
        SetUpNewDatabaseBackupPackage = 5691,
        UpdateDatabaseBackupPackage = 5669,
        RemoveDatabaseBackupPackage = 5666,

        //V6 packages
        OverwriteFilePackageV6 = 5668,
        AddFilePackageV6 = 5667,

        /// <summary>
        /// A literal chunk in deflated form, which ReceiveAsyncWorker accepts only when
        /// AllowCompression is set.
        /// </summary>
        DeflatedWriteFileChunkPackage = 5680,
        AddErrorReportLogsPackage = 5640,

        AddSuggestionPackage=5641,

        //product authorization
        ProductAuthorizationPackage = 6999,

        // computer name change
        ChangeComputerNamePackage = 6000,

        // file privileges
        AlterFilePrivileges = 5670,

        // change remote logout feature
        ChangeRemoteLogoutFeaturePackage = 5671,

        // change file owner
        ChangeFileOwnerPackage = 5672,

        // file privileges
        AlterFilePrivilegesV2 = 5701,

        AddSynchronizationRootPackageV2 = 5780,

        // update synchronization root schedule
        UpdateSynchronizationRootSchedulePackage = 5782,

        RemoveSchedulePackage = 5720,
        UpdateOrCreateSchedulePackage = 5721,

        FilesSsnFulfillmentPackage = 5790,
        DbSSNFulfillmentPackage = 5791,

        /// <summary>
        /// Versions of these packages are spread over 5792, 14001 and 15002, so the version suffix,
        /// not how close the numbers are, marks related tags.
        /// </summary>
        FilesSSActPackageV2 = 5792,
        DbSSActPackageV2 = 5793,

        QuerySSNPackage = 5794,
        ResponseQuerySSNPackage = 5795,

        UpdateDatabaseBackupSchedulePackage = 5796,
        MigrateSynchronizationRootHandler = 5797,
        SetUpNewDatabaseBackupPackageV2 = 5798,

        //download .tb, .if and .ph files
        DownloadTbFile = 6001,
        DownloadPhFile = 6002,
        DownloadArchivedFolderPackage = 6003,
        DownloadIfFile = 6004,

        AddErrorReportLogsPackageV2 = 5740,

        //sso authentication
        SsoAuthenticationPackage = 5800,

        CommitPackage = 5801,
        UpdatePackage = 5802,
        AddTwoWaySynchronizationPackage = 5803,
        AttachToTwoWaySynchronizationPackage = 5804,        
        DetachFromTwoWaySynchronizationPackage = 5805,
        RemoveTwoWaySynchronizationPackage = 5806,
        CommitFinalPackage = 5807,
        ConflictedPackage = 5808,
        DeleteWithRevisionCheckPackage = 5809,
        /// <summary>
        /// A separate tag from ChecksumsListPackage, which carries the block hash lists during a
        /// delta transfer.
        /// </summary>
        ChecksumPackage = 5810,

        //session authorization
        SessionAuthenticationPackage = 5900,


        AddFilePackageV7 = 5901,


        /// <summary>
        /// This range starts at 9000, while AddDirectoryPackageV5 sits at 16000, so versions are
        /// not ordered by number.
        /// </summary>
        OverwriteDirectoryPackageV5 = 9000,
        Reserved9003 = 9003,
        MultiUploadPackage = 9004,
        MultiUploadResults = 9005,
        ConfigurationPackage = 10001,
        CommitPackageV2 = 10002,
        ChangeRemoteCommandStatusPackage = 10003,
        LockFilePackage = 10004,
        UnlockFilePackage = 10005,
        OverwriteFilePackageV8 = 10006,
        SetVersionCommentPackage = 10007,
        AddErrorReportLogsPackageV3 = 10008,
        NaiveAuthenticationPackage  = 10009,

        AddDatabaseBackupFilePackageV2 = 14000,
        FilesSSActPackageV3 = 14001,
        DbSSActPackageV3 = 14002,
        FilesProgressPackage = 14003,
        DbsProgressPackage = 14004,
        ProgressIntervalPackage = 14005,
        KafkaMessagePackage = 14006,

        UpdateDatabaseBackupSchedulePackageV2 = 15000,
        UpdateSynchronizationRootSchedulePackageV2 = 15001,
        FilesSSActPackageV4 = 15002,
        DbSSActPackageV4 = 15003,
        AddDirectoryPackageV5 = 16000,

        AddFilePackageV8 = 16001,
        OverwriteFilePackageV7 = 16002,

        /// <summary>
        /// The highest value in the enum. Because order here follows features rather than values, a
        /// new member must be checked against the whole list for an unused number.
        /// </summary>
        AddDatabaseBackupFilePackageV3 = 16003,
    }
}
