using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// Work to run while holding exclusive access to the storage or cache.
    /// </summary>
    public delegate T ExclusiveOnStorageOrCacheAction<T>();

    public delegate void ExclusiveOnStorageOrCacheVoidAction();
    /// <summary>
    /// Describes the type that stores descriptions of the cache-copy and snapshot operations
    /// </summary>
    public interface IDescriptionsStorage
    {
        /// <summary>
        /// Runs the action under exclusive access and returns its result, so several storage calls
        /// can act as one unit.
        /// </summary>
        T ExclusivelyForStorageOrCache<T>(ExclusiveOnStorageOrCacheAction<T> action);

        void ExclusivelyForStorageOrCacheVoid(ExclusiveOnStorageOrCacheVoidAction action);

        /// <summary>
        /// Adds passed snapshot description
        /// </summary>
        /// <param name="description">description to add</param>
        void AddSnapshot(SnapshotData description);

        /// <summary>
        /// Adds usage of snapshot by some transfer group
        /// </summary>
        void AddSnapshotUsage(SnapshotUsageData usageData);

        /// <summary>
        /// Deletes a working copy which has a given guid
        /// </summary>
        void DeleteWorkingCopyDescriptionByGuid(Guid workingCopyId);

        /// <summary>
        /// Deletes all the snapshot usages and the snapshot description itself
        /// </summary>
        void DeleteSnapshotAndItsUsagesByGuid(Guid guid);

        /// <summary>
        /// Deletes snapshot usage description for given group
        /// </summary>
        void DeleteSnapshotUsageByGroupGuid(Guid transferGroupGuid);

        /// <summary>
        /// Get Working copy description.
        /// </summary>
        /// <param name="workingCopyId">The identifier.</param>
        WorkingCopyData GetWorkingCopyDescriptionByGuid(Guid workingCopyId);

        /// <summary>
        /// Gets the snapshot description with given GUID
        /// </summary>
        /// <param name="guid">search param</param>
        SnapshotData GetSnapshotByGuid(Guid guid);

        /// <summary>
        /// Returns the guid of the snapshot that the given transfer group is using.
        /// </summary>
        Guid GetSnapshotUsedByGroup(Guid transferGroup);

        /// <summary>
        /// Retrieves all the transfer groups using a snapshot with given guid
        /// </summary>
        /// <param name="snapshotId">search by guid</param>
        ICollection<Guid> GetTransferGroupsForSnapshot(Guid snapshotId);

        /// <summary>
        /// Guids of all the working-copy records that are stored.
        /// </summary>
        ICollection<Guid> GetWorkingCopies();

        /// <summary>
        /// Guids of all the snapshot records that are stored.
        /// </summary>
        ICollection<Guid> GetSnapshots();

        /// <summary>
        /// Guids of all the snapshot usage records.
        /// </summary>
        ICollection<Guid> GetSnapshotUsages();

        /// <summary>
        /// Replaces the stored working-copy record with the one passed in.
        /// </summary>
        void UpdateWorkingCopy(WorkingCopyData workingCopy);
    }
}
