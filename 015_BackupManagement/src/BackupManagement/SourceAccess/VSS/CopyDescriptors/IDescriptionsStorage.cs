/*
 * Contract for persisting snapshot, snapshot-usage and working-copy descriptions keyed by Guid,
 * with usages looked up by transfer group. The two delegates let a caller run a block of code
 * exclusively against the storage or its cache, with or without a result.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    public delegate T ExclusiveOnStorageOrCacheAction<T>();

    public delegate void ExclusiveOnStorageOrCacheVoidAction();

    public interface IDescriptionsStorage
    {
        T ExclusivelyForStorageOrCache<T>(ExclusiveOnStorageOrCacheAction<T> action);
        void ExclusivelyForStorageOrCacheVoid(ExclusiveOnStorageOrCacheVoidAction action);
        void AddSnapshot(SnapshotData description);

        void AddSnapshotUsage(SnapshotUsageData usageData);

        void DeleteWorkingCopyDescriptionByGuid(Guid workingCopyId);

        // Also deletes associated usages
        void DeleteSnapshotAndItsUsagesByGuid(Guid guid);

        void DeleteSnapshotUsageByGroupGuid(Guid transferGroupGuid);

        WorkingCopyData GetWorkingCopyDescriptionByGuid(Guid workingCopyId);

        SnapshotData GetSnapshotByGuid(Guid guid);

        /// <summary>
        /// Maps one transfer group to a single snapshot Guid; GetTransferGroupsForSnapshot goes the
        /// other way and returns a collection.
        /// </summary>
        Guid GetSnapshotUsedByGroup(Guid transferGroup);

        ICollection<Guid> GetTransferGroupsForSnapshot(Guid snapshotId);

        ICollection<Guid> GetWorkingCopies();

        ICollection<Guid> GetSnapshots();

        ICollection<Guid> GetSnapshotUsages();

        void UpdateWorkingCopy(WorkingCopyData workingCopy);
    }
}
