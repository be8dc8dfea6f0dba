/*
 * Keeps in memory every snapshot, working-copy and snapshot-usage record read from the
 * synchronization database at construction, and writes each change through to that database under
 * its write lock. Snapshots are indexed both by GUID and by numeric Id, because a usage refers to
 * its snapshot by Id. Deleting a snapshot also deletes every usage that points to its Id. Reads
 * and writes take no lock themselves; callers that need a consistent view wrap them in
 * ExclusivelyForStorageOrCache or ExclusivelyForStorageOrCacheVoid, which serialize on one private
 * monitor.
 */
using System;
using System.Collections.Generic;

using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// LocalDBManagement and descriptionstorage.
    /// </summary>
    public class LocalDatabaseDescriptionStorage : IDescriptionsStorage
    {
        /// <summary>
        /// Working-copy records keyed by WorkingCopyGuid; changed only through the methods below,
        /// each of which also updates the database.
        /// </summary>
        private readonly IDictionary<Guid, WorkingCopyData>     _workingCopies    = new Dictionary<Guid, WorkingCopyData>();
        /// <summary>
        /// Snapshot records keyed by SnapshotGuid; every add and delete touches this map and
        /// _snapshotsById together, so both hold the same records.
        /// </summary>
        private readonly IDictionary<Guid, SnapshotData>        _shadowCopies     = new Dictionary<Guid, SnapshotData>();
        /// <summary>
        /// Keyed by transfer group GUID, so a group has at most one usage; a second Add for the
        /// same group throws ArgumentException.
        /// </summary>
        private readonly IDictionary<Guid,SnapshotUsageData>    _snapshotUsages = new Dictionary<Guid, SnapshotUsageData>();
        private readonly IDictionary<long, SnapshotData> _snapshotsById = new Dictionary<long, SnapshotData>();
        private readonly ISynchronizationDatabase               _synchronizationDatabase;
        /// <summary>
        /// Taken only by the two Exclusively... methods; a C# lock is reentrant, so an action may
        /// call them again on the same thread without deadlock.
        /// </summary>
        private readonly object                                 _consistencyLock = new object();
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="synchronizationDatabase">Database for the ibard local usage.</param>
        public LocalDatabaseDescriptionStorage( ISynchronizationDatabase synchronizationDatabase)
        {
            _synchronizationDatabase = synchronizationDatabase;
            PrepareStorage();
        }

        /// <summary>
        /// A duplicate GUID or Id among the stored rows makes Dictionary.Add throw, and
        /// construction fails.
        /// </summary>
        private void PrepareStorage()
        {
            foreach (var snapshotData in _synchronizationDatabase.GetAllSnapshots())
            {
                _shadowCopies.Add(snapshotData.SnapshotGuid, snapshotData);
                _snapshotsById.Add(snapshotData.Id,snapshotData);
            }
            foreach (var workingCopyData in _synchronizationDatabase.GetAllWorkingCopies())
            {
                _workingCopies.Add(workingCopyData.WorkingCopyGuid, workingCopyData);
            }
            foreach (var snapshotUsageData in  _synchronizationDatabase.GetAllSnapshotUsages())
            {
                _snapshotUsages.Add(snapshotUsageData.TransferGroupGuid, snapshotUsageData);
            }
        }
        public void AddSnapshot(SnapshotData description)
        {
            // The GUID map is written first, so a duplicate GUID throws before the database is
            // touched.
            _shadowCopies.Add(description.SnapshotGuid,description);
            using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
            {
                _synchronizationDatabase.AddSnapshot(description, consistencyLock);
            }
            _snapshotsById.Add(description.Id,description);
        }

        public void AddSnapshotUsage(SnapshotUsageData description)
        {
            // Throws for a group that already has a usage, before any database write; to replace
            // it, delete the old usage first.
            _snapshotUsages.Add(description.TransferGroupGuid,description);
            using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
            {
                _synchronizationDatabase.AddSnapshotUsage(description,consistencyLock);
            }
        }

        public void DeleteWorkingCopyDescriptionByGuid(Guid workingCopyId)
        {
            if (_workingCopies.ContainsKey(workingCopyId))
            {
                var data = _workingCopies[workingCopyId];
                _workingCopies.Remove(workingCopyId);
                using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
                {
                    _synchronizationDatabase.DeleteWorkingCopy(data, consistencyLock);
                }

            } 
        }

        public void DeleteSnapshotAndItsUsagesByGuid(Guid guid)
        {
            if (_shadowCopies.ContainsKey(guid))
            {
                var data = _shadowCopies[guid];
                _shadowCopies.Remove(guid);
                _snapshotsById.Remove(data.Id);
                using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
                {
                    _synchronizationDatabase.DeleteSnapshot(data, consistencyLock);
                }

                // GetSnapshotUsages returns the live key collection. Matching groups are gathered
                // into a list first because DeleteSnapshotUsageByGroupGuid removes keys, and
                // changing a Dictionary while enumerating its keys throws
                // InvalidOperationException.
                var usageEnum = GetSnapshotUsages();
                var snapshotUsagesToDelete = new List<Guid>();
                foreach (var usage in usageEnum)
                {
                    var desc = _snapshotUsages[usage];
                    if (desc.SnapshotId == data.Id)
                        snapshotUsagesToDelete.Add(desc.TransferGroupGuid);
                }

                foreach (var usageGuid in snapshotUsagesToDelete)
                {
                    DeleteSnapshotUsageByGroupGuid(usageGuid);
                }
            }
        }

        public void DeleteSnapshotUsageByGroupGuid(Guid transferGroupGuid)
        {
            if (_snapshotUsages.ContainsKey(transferGroupGuid))
            {
                var data = _snapshotUsages[transferGroupGuid];
                _snapshotUsages.Remove(transferGroupGuid);
                using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
                {
                    _synchronizationDatabase.DeleteSnapshotUsage(data, consistencyLock);
                }
            }
        }

        public WorkingCopyData GetWorkingCopyDescriptionByGuid(Guid workingCopyId)
        {
            if (_workingCopies.ContainsKey(workingCopyId))
            {
                return _workingCopies[workingCopyId];
            }
            return null;
        }

        public SnapshotData GetSnapshotByGuid(Guid guid)
        {
            if (_shadowCopies.ContainsKey(guid))
            {
                return _shadowCopies[guid];
            }
            return null;
        }

        /// <summary>
        /// Returns the dictionary's live key collection, not a copy; callers must not delete
        /// entries while iterating it.
        /// </summary>
        public ICollection<Guid> GetWorkingCopies()
        {
            return _workingCopies.Keys;
        }

        public ICollection<Guid> GetSnapshots()
        {
            return _shadowCopies.Keys;
        }

        public void UpdateWorkingCopy(WorkingCopyData workingCopy)
        {
            // Only a known GUID is replaced; an unknown one is ignored and nothing reaches the
            // database.
            if (_workingCopies.ContainsKey(workingCopy.WorkingCopyGuid))
            {
                _workingCopies.Remove(workingCopy.WorkingCopyGuid);
                _workingCopies.Add(workingCopy.WorkingCopyGuid, workingCopy);
                using ( IDatabaseLock consistencyLock = _synchronizationDatabase.GetDatabaseWriteLock())
                {
                    _synchronizationDatabase.UpdateWorkingCopy(workingCopy, consistencyLock);
                }
            }
        }

        /// <summary>
        /// Resolves the group's usage through its numeric Id: a usage with SnapshotId 7 gives
        /// _snapshotsById[7].SnapshotGuid. Returns Guid.Empty when the group has no usage or Id 7
        /// is unknown.
        /// </summary>
        public Guid GetSnapshotUsedByGroup(Guid transferGroup)
        {
            if (_snapshotUsages.ContainsKey(transferGroup))
            {
                var usage = _snapshotUsages[transferGroup];
                if (!_snapshotsById.ContainsKey(usage.SnapshotId))
                    return Guid.Empty;

                return _snapshotsById[usage.SnapshotId].SnapshotGuid;
            }
            return Guid.Empty;
        }

        public ICollection<Guid> GetSnapshotUsages()
        {
            return _snapshotUsages.Keys;
        }

        /// <summary>
        /// Only work routed through this method or its void twin is serialized; the other members
        /// here run unlocked.
        /// </summary>
        public T ExclusivelyForStorageOrCache<T>(ExclusiveOnStorageOrCacheAction<T> action)
        {
            lock (_consistencyLock)
            {
                return action();
            }
        }

        public void ExclusivelyForStorageOrCacheVoid(ExclusiveOnStorageOrCacheVoidAction action)
        {
            lock (_consistencyLock)
            {
                action();
            }
        }

        /// <summary>
        /// The snapshotId parameter is a snapshot GUID; it is turned into the numeric Id, then all
        /// usages are scanned. An unknown GUID yields an empty list, not null.
        /// </summary>
        public ICollection<Guid> GetTransferGroupsForSnapshot(Guid snapshotId)
        {
            ICollection<Guid> result = new List<Guid>();
            if (!_shadowCopies.ContainsKey(snapshotId))
                return result;
            long id = _shadowCopies[snapshotId].Id;
            foreach (var snapshotUsageData in _snapshotUsages.Values)
            {
                if (snapshotUsageData.SnapshotId == id)
                    result.Add(snapshotUsageData.TransferGroupGuid);
            }
            return result;
        }
    }
}
