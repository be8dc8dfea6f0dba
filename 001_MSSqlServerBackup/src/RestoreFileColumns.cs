/*
 * Names backup file-list columns in order with implicit values from 0, so LogicalName is 0 and
 * DifferentialBaseLSN is 16. Inserting a member shifts every later value.
 */
namespace MSSqlServerBackup
{
    public enum RestoreFileColumns
    {
        LogicalName,	
        PhysicalName,	
        Type,	
        FileGroupName,	
        Size,	
        MaxSize,	
        FileId,	
        CreateLSN,	
        DropLSN,
        UniqueId	,
        ReadOnlyLSN,
        ReadWriteLSN,	
        BackupSizeInBytes,	
        SourceBlockSize,	
        FileGroupId,
        LogGroupGUID,	
        DifferentialBaseLSN,	
        DifferentialBaseGUID,	
        IsReadOnly,	
        IsPresent,	
        TDEThumbprint
    }
}
