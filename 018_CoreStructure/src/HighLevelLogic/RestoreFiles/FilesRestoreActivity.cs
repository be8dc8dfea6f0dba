/*
 * Records the outcome of one file restore: when it ran, for which backup task, to which local
 * path, and how it ended.
 */
using Activities;
using CoreStructure.HighLevelLogic.RestoreFiles.Enums;
using System;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
    public class FilesRestoreActivity : IActivity
    {
        public DateTime RestoreTime { get; set; }

        public long BackupTaskId { get; set; }

        public string LocalPath { get; set; }

        public Guid ActivityId { get; }

        public RestoreFileEndStatus EndStatus { get; set; }

        public FilesRestoreActivity(DateTime dateTime, long backupTaskId,
            string localPath, RestoreFileEndStatus endStatus)
        {
            RestoreTime = dateTime;
            BackupTaskId = backupTaskId;
            LocalPath = localPath;
            // ActivityId has no setter, so this fresh Guid is fixed for the object's life and
            // differs for every instance, even when the arguments are identical.
            ActivityId = Guid.NewGuid();
            EndStatus = endStatus;
        }
    }
}
