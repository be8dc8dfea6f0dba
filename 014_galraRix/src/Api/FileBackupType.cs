using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The file backup type
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    [Guid("98CAF5DA-1441-4910-B5F3-BCE5AC219EF6")]
    public enum FileBackupType
    {
        /// <summary>
        /// Values are exposed by ordinal over COM; append new types at the end only.
        /// </summary>
        Backup, Copy, Move, TwoWayBackup, Archive
    }
}
