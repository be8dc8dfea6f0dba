/*
 * Names backup-header columns in a fixed order with implicit values starting at 0, so BackupName
 * is 0, BackupType is 2 and DatabaseName is 9.
 */
namespace MSSqlServerBackup;

public enum RestoreBackupHeaderColumns
{
    BackupName,
    BackupDescription,
    BackupType,	
    ExpirationDate,
    Compressed,
    Position,
    DeviceType,
    UserName,
    ServerName,	
    DatabaseName,
    DatabaseVersion,
    DatabaseCreationDate,
    BackupSize,	
    /// <summary>
    /// FirstLSN has the value 13, followed by LastLSN at 14, CheckpointLSN at 15 and
    /// DatabaseBackupLSN at 16. Inserting or reordering any earlier member shifts all of these
    /// values.
    /// </summary>
    FirstLSN,
    LastLSN,	
    CheckpointLSN,
    DatabaseBackupLSN,
    BackupStartDate,
    BackupFinishDate,
    SortOrder,	
    CodePage,	
    UnicodeLocaleId,	
    UnicodeComparisonStyle,	
    CompatibilityLevel,	
    SoftwareVendorId,	
    SoftwareVersionMajor,	
    SoftwareVersionMinor,	
    SoftwareVersionBuild,	
    MachineName,	
    Flags,	
    BindingID,	
    RecoveryForkID,	
    Collation,	
    FamilyGUID,	
    HasBulkLoggedData,	
    IsSnapshot,	
    IsReadOnly,	
    IsSingleUser,	
    HasBackupChecksums,	
    IsDamaged,	
    BeginsLogChain,	
    HasIncompleteMetaData,	
    IsForceOffline,	
    IsCopyOnly,	
    FirstRecoveryForkID,	
    ForkPointLSN,	
    RecoveryModel,	
    DifferentialBaseLSN,	
    DifferentialBaseGUID,	
    BackupTypeDescription,	
    BackupSetGUID,	
    CompressedBackupSize
};
