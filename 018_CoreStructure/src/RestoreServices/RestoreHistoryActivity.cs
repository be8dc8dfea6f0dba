/*
 * Records one database restore: its restore id, time, database and server names, backup type and
 * outcome. Several records may share a RestoreId, while each gets its own ActivityId.
 */
using System;
using Activities;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.RestoreServices.Enums;

namespace CoreStructure.RestoreServices
{
    public class RestoreHistoryActivity: IActivity
    {
        public Guid RestoreId { get; set; }

        public DateTime RestoreTime { get; set; }

        public string DbName { get; set; }

        public string Server { get; set; }

        public DBBackupType DBBackupType { get; set; }

        public Guid ActivityId { get; }

        public RestoreEndStatus EndStatus { get; set; }

        public RestoreHistoryActivity(Guid restoreId, DateTime dateTime,
            string dbName, string server, DBBackupType backupType, RestoreEndStatus endStatus)
        {
            RestoreId = restoreId;
            RestoreTime = dateTime;
            DbName = dbName;
            Server = server;
            DBBackupType = backupType;
            // Assigned only here and has no setter, so it stays unique to this object even when
            // every other value is copied from another record.
            ActivityId = Guid.NewGuid();
            EndStatus = endStatus;
        }
    }
}
