/*
 * Caches VSS snapshot properties for the snapshots recorded in the descriptions storage, and
 * removes snapshots, usages and working-copy files that are no longer needed. The constructor asks
 * VSS about each stored snapshot GUID and drops records VSS no longer knows. Only then does it run
 * the cleanup, which walks the cached snapshots alone. Public operations run inside the storage's
 * Exclusively... methods, so storage records and the properties cache change under one lock.
 * Nested calls such as DeleteAllSnapshots into DoOnAllIBardSnapshots into
 * DeleteSnapshotAndUncacheIt re-enter that lock on the same thread. Backup components handed in by
 * callers are held per snapshot GUID and disposed when that snapshot is deleted or when
 * ReleaseComponentsHeap runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alphaleonis.Win32.Vss;
using BackupManagement.SourceAccess.VSS.CopyDescriptors;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using NLog;
using TransferGroupsComponents;

namespace BackupManagement.SourceAccess.VSS
{
    /// <summary>
    /// Handles discovery of previuosly done snapshot and working copies. Cache the discoveries and handles lifetime issues.
    /// </summary>
    internal class SnapshotAndWorkingCopiesCache
    {
        private readonly ShadowCopyManagerConfiguration                _configuration;
        private readonly IUploadTasksStatistics                        _statistics;
        private readonly IDescriptionsStorage                          _storage;
        /// <summary>
        /// Components kept alive per snapshot GUID; DeleteAllSnapshots and DeleteUnusedSnapshots
        /// dispose and remove an entry when they delete its snapshot.
        /// </summary>
        private readonly Dictionary<Guid, IVssBackupComponents>        _componentsHeap = new Dictionary<Guid, IVssBackupComponents>();
        /// <summary>
        /// VSS properties per stored snapshot GUID, filled at construction and by
        /// AddSnapshotAndCacheIt, and changed together with the storage under its lock.
        /// </summary>
        private readonly Dictionary<Guid, VssSnapshotProperties>       _cachedSnapshotProperties = new Dictionary<Guid, VssSnapshotProperties>();
        private readonly IVssImplementation                            _vssImplementation;

        public void AddSnapshotAndCacheIt(Guid snapshotGuid, SnapshotData snapshotData, VssSnapshotProperties properties)
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                                                      () =>
                                                      {
                                                          // The storage is written first; if it throws, for
                                                          // example on a duplicate GUID, the cache is left
                                                          // untouched.
                                                          _storage.AddSnapshot(snapshotData);
                                                          _cachedSnapshotProperties.Add(snapshotGuid, properties);
                                                      });
        }

        public void DeleteSnapshotAndUncacheIt(Guid snapshotGuid)
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                {
                    // Removes the storage record with all its usages, then the cached properties;
                    // neither deletes the VSS snapshot nor disposes held components.
                    _storage.DeleteSnapshotAndItsUsagesByGuid(snapshotGuid);
                    _cachedSnapshotProperties.Remove(snapshotGuid);
                });
        }

        public VssSnapshotProperties GetSnapshotProperties(Guid snapshotGuid)
        {
            return _storage.ExclusivelyForStorageOrCache(
                                                         () =>
                                                             {
                                                                 // Returns null for an uncached GUID, including
                                                                 // snapshots dropped because VSS no longer found
                                                                 // them.
                                                                 if (!_cachedSnapshotProperties.ContainsKey(snapshotGuid))
                                                                     return null;
                                                                 return _cachedSnapshotProperties[snapshotGuid];
                                                             });
        }

        public void ReleaseComponentsHeap()
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                {
                    foreach (var c in _componentsHeap.Values)
                    {
                        c.Dispose();
                    }
                });
        }

        /// <summary>
        /// Runs from the constructor and takes no storage lock.
        /// </summary>
        private void LoadSnapshotPropertiesCache()
        {
            using (var components = _vssImplementation.CreateVssBackupComponents())
            {
                components.InitializeForBackup(null);
                SCMActionHelper.SetDefaultSnapshotContext(components);
                var snapshotlist = _storage.GetSnapshots();
                var snapshotstodelete = new List<Guid>();
                foreach (var usedsnapshot in snapshotlist)
                {
                    try
                    {
                        // VssObjectNotFoundException means VSS no longer has the snapshot. Such
                        // GUIDs are removed after the loop, because GetSnapshots returns a live
                        // key collection that throws if changed during enumeration.
                        var properties = components.GetSnapshotProperties(usedsnapshot);
                        _cachedSnapshotProperties.Add(usedsnapshot, properties);
                    }
                    catch(VssObjectNotFoundException)
                    {
                        snapshotstodelete.Add(usedsnapshot);
                    }
                }
                foreach (var deletionGuid in snapshotstodelete)
                {
                    // Removing the record also removes its usages.
                    _storage.DeleteSnapshotAndItsUsagesByGuid(deletionGuid);
                }
            }
        }

        /// <summary>
        /// Takes no lock; Dictionary.Add throws ArgumentException if components are already held
        /// for this snapshot.
        /// </summary>
        public void SaveBackupComponentsFromGarbageCollection(Guid snapshot, IVssBackupComponents components)
        {
            _componentsHeap.Add(snapshot,components);
        }

        public SnapshotAndWorkingCopiesCache(IUploadTasksStatistics statistics, IDescriptionsStorage storage, IVssImplementation implementation, ShadowCopyManagerConfiguration configuration)
        {
            _statistics = statistics;
            _storage = storage;
            _vssImplementation = implementation;
            _configuration = configuration;
            // Cleanup iterates _cachedSnapshotProperties, so it must run after the cache is
            // loaded, or snapshots would never be considered for deletion.
            LoadSnapshotPropertiesCache();
            CleanUpUnusedCopiesAndSnapshots();
        }

        public delegate void ActionOnIBardSnapshot(VssSnapshotProperties snapshot);

        /// <summary>
        /// Calls action for each cached snapshot that SnapshotExists still reports. Those found
        /// missing, or whose action throws VssObjectNotFoundException, are deleted after the loop,
        /// since removing them from _cachedSnapshotProperties mid-enumeration would throw. Any
        /// other exception from action propagates and leaves those collected deletions undone.
        /// </summary>
        public void DoOnAllIBardSnapshots(ActionOnIBardSnapshot action)
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                    {
                        var deletionSnapshots = new List<Guid>();
                        foreach (var key in _cachedSnapshotProperties.Keys)
                        {
                            var snapshot = _cachedSnapshotProperties[key];
                            if(!SCMPathsHelper.SnapshotExists(snapshot))
                            {
                                deletionSnapshots.Add(key);
                                continue;
                            }
                            
                            try
                            {
                                action(snapshot);
                            }
                            catch (VssObjectNotFoundException)
                            {
                                deletionSnapshots.Add(key);
                            }
                        }
                        foreach (var guid in deletionSnapshots)
                        {
                            // Takes the storage lock again on the same thread, which the reentrant
                            // monitor allows.
                            DeleteSnapshotAndUncacheIt(guid);
                        }
                    });
        }

        /// <summary>
        /// Drops each usage whose transfer group the statistics no longer know; GUIDs are gathered
        /// first because GetSnapshotUsages is a live key collection.
        /// </summary>
        private void DeleteUnusedSnapshotUsages()
        {
            var list = _storage.GetSnapshotUsages();
            var listOfUsagesToDelete = new List<Guid>();
            foreach (var untested in list)
            {
                if (!_statistics.ExistsTransferGroup(untested))
                {
                    listOfUsagesToDelete.Add(untested);
                }
            }
            foreach (var usageToDelete in listOfUsagesToDelete)
            {
                _storage.DeleteSnapshotUsageByGroupGuid(usageToDelete);
            }
        }

        /// <summary>
        /// Deletes through VSS every cached snapshot whose original volume maps to rootPath,
        /// compared by ordinal string equality, and removes its records.
        /// </summary>
        public void DeleteAllSnapshots(string rootPath)
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                    {
                        var deletionList = new LinkedList<Guid>();
                        DoOnAllIBardSnapshots(
                                              (properties) =>
                                                  {
                                                      var rootdirlocal = SCMPathsHelper.GetRootDirFromVolumeUUID(properties.OriginalVolumeName);
                                                      var snapshotData = _storage.GetSnapshotByGuid(properties.SnapshotId);
                                                      // Collected only; deleting here would change the
                                                      // cache DoOnAllIBardSnapshots is iterating.
                                                      if (rootPath == rootdirlocal)
                                                          deletionList.AddLast(snapshotData.SnapshotGuid);
                                                  });
                        using (var components = _vssImplementation.CreateVssBackupComponents())
                        {

                            components.InitializeForBackup(null);
                            SCMActionHelper.SetDefaultSnapshotContext(components);
                            foreach (var guidToDelete in deletionList)
                            {
                                try
                                {
                                    // A snapshot already gone is ignored. The finally block drops
                                    // the records, usages, cached properties and held components
                                    // whatever happens. Any other exception still propagates after
                                    // that and stops the remaining deletions.
                                    components.DeleteSnapshot(guidToDelete, true);
                                }
                                catch (VssObjectNotFoundException)
                                {
                                }
                                finally
                                {
                                    DeleteSnapshotAndUncacheIt(guidToDelete);
                                    if (_componentsHeap.ContainsKey(guidToDelete))
                                    {
                                        _componentsHeap[guidToDelete].Dispose();
                                        _componentsHeap.Remove(guidToDelete);
                                    }
                                }
                            }
                        }
                    }
                );
        }

        /// <summary>
        /// Deletes a snapshot only when no transfer group uses it and either CanUseSoOldSnapshot
        /// returns false for the oldest transfer task on its volume root, or its creation time is
        /// later than DateTime.Now. Example: an unused snapshot stamped one hour ahead is deleted
        /// even if its age is accepted, while a snapshot with one usage is kept at any age.
        /// </summary>
        private void DeleteUnusedSnapshots()
        {
            var deletionList = new LinkedList<Guid>();
            DoOnAllIBardSnapshots(
                                  (properties) =>
                                  {
                                      var rootDir = SCMPathsHelper.GetRootDirFromVolumeUUID(properties.OriginalVolumeName);
                                      var oldesttask = _statistics.GetOldestTransferTask(rootDir);
                                      var snapshotDescription = _storage.GetSnapshotByGuid(properties.SnapshotId);
                                      var isOlder = SCMActionHelper.CanUseSoOldSnapshot(oldesttask, snapshotDescription.CreationTime);
                                      var inTheFuture     = (snapshotDescription.CreationTime > DateTime.Now);
                                      if (_storage.GetTransferGroupsForSnapshot(snapshotDescription.SnapshotGuid).Count<=0
                                           && (isOlder == false || inTheFuture == true))
                                          deletionList.AddLast(snapshotDescription.SnapshotGuid);
                                  });
            // Runs after DoOnAllIBardSnapshots returns, since that method iterates the cache these
            // deletions change.
            using (var components = _vssImplementation.CreateVssBackupComponents())
            {

                components.InitializeForBackup(null);
                SCMActionHelper.SetDefaultSnapshotContext(components);

                foreach (var guidToDelete in deletionList)
                {
                    try
                    {
                        components.DeleteSnapshot(guidToDelete, true);
                    }
                    catch (VssObjectNotFoundException)
                    {
                    }
                    finally
                    {
                        // Bookkeeping is removed even when the VSS delete failed, matching
                        // DeleteAllSnapshots.
                        DeleteSnapshotAndUncacheIt(guidToDelete);
                        if (_componentsHeap.ContainsKey(guidToDelete))
                        {
                            _componentsHeap[guidToDelete].Dispose();
                            _componentsHeap.Remove(guidToDelete);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each working copy whose transfer the statistics no longer know, deletes its file in
        /// the working-copy area, then its record.
        /// </summary>
        private void DeleteUnusedWorkingCopies()
        {
            LinkedList<Guid> deletionList = new LinkedList<Guid>();
            foreach (var copy in _storage.GetWorkingCopies())
            {
                var workingCopyDescription = _storage.GetWorkingCopyDescriptionByGuid(copy);
                var root = Path.GetPathRoot(workingCopyDescription.OriginalPath);
                if (!_statistics.ExistsTransferId(copy))
                {
                    try
                    {
                        File.Delete(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, workingCopyDescription.TransferGroup, workingCopyDescription.Id));
                        // Reached only when File.Delete returns normally, which in .NET includes a
                        // file that was already absent.
                        deletionList.AddLast(copy);
                    }
                    catch (IOException)
                    {
                        // After an IOException, including DirectoryNotFoundException, both
                        // outcomes skip the copy, so its record stays for the next cleanup.
                        if (File.Exists(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, workingCopyDescription.TransferGroup, workingCopyDescription.Id)))
                            continue;
                    }
                }
            }
            // Records are deleted after the loop because GetWorkingCopies is a live key
            // collection.
            foreach (var toDelete in deletionList)
            {
                _storage.DeleteWorkingCopyDescriptionByGuid(toDelete);
            }
        }

        /// <summary>
        /// Usages of vanished groups go first, so a snapshot used only by such groups reaches zero
        /// usages and can be deleted by DeleteUnusedSnapshots in the same pass.
        /// </summary>
        public void CleanUpUnusedCopiesAndSnapshots()
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                    {
                        DeleteUnusedSnapshotUsages();
                        DeleteUnusedSnapshots();
                        DeleteUnusedWorkingCopies();
                    });
        }
    }
}
