/*
 * Links a snapshot id to the transfer group GUID that used it, with an optional own id.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    public class SnapshotUsageData
    {
        public long Id
        {
            get;
            set;
        }

        public long SnapshotId
        {
            get;
            set;
        }

        public Guid TransferGroupGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves Id at 0, so the two-argument form is for records that have no id yet.
        /// </summary>
        public SnapshotUsageData(long snapshotId, Guid transferGroupGuid)
        {
            SnapshotId = snapshotId;
            TransferGroupGuid = transferGroupGuid;
        }

        public SnapshotUsageData(long id, long snapshotId, Guid transferGroupGuid)
            : this(snapshotId, transferGroupGuid)
        {
            Id = id;
        }
    }
}
