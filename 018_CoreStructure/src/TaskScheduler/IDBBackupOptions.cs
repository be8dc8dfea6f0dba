/*
 * Cloneable database backup settings: the backup type, the fallback when a differential backup is
 * not possible, and the differential backup count.
 */
using System;

namespace CoreStructure.TaskScheduler
{
    public interface IDBBackupOptions : ICloneable
    {
        DBBackupOptions.DBBackupType Type { get; set; }
        DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction DifferentialBackupNotPossibleAction { get; set; }
        int DifferentialBackupsCount { get; set; }

        new bool Equals(object obj);
        new int GetHashCode();
    }
}
