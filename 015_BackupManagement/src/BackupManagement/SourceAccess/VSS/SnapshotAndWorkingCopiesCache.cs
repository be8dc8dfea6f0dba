/*
 * Keeps VSS snapshot properties cached beside the snapshot, usage and working-copy records of an
 * IDescriptionsStorage, and removes what no transfer still needs. Construction asks VSS for the
 * properties of every stored snapshot and drops the records VSS no longer knows. It then runs a
 * cleanup that deletes stale usages, then unused or future-dated snapshots, then working copies
 * whose transfers are gone. Most changes run inside the storage's exclusive lock; with
 * LocalDatabaseDescriptionStorage this is a re-entrant Monitor, so these methods can call one
 * another on the same thread. Backup components objects can also be held here, keeping them alive
 * until their snapshot is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alphaleonis.Win32.Vss;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using BackupManagement.SourceAccess.VSS.CopyDescriptors;
using CoreStructure;
using TransferGroupsComponents;

namespace BackupManagement.SourceAccess.VSS
{
    class SnapshotAndWorkingCopiesCache
    {
        /// <summary>
        /// Storage is written first; if it throws, for example on a repeated Guid, the cache is
        /// left unchanged.
        /// </summary>
        public void AddSnapshotAndCacheIt( Guid snapshotGuid, SnapshotData snapshotData, VssSnapshotProperties properties )
        {
            _storage.ExclusivelyForStorageOrCacheVoid( () =>
            {
                _storage.AddSnapshot( snapshotData );
                _cachedSnapshotProperties.Add( snapshotGuid, properties );
            } );
        }

        /// <summary>
        /// Removes the snapshot and all its usages from storage, then removes its cached
        /// properties; an unknown Guid leaves both unchanged. The VSS snapshot itself is not
        /// deleted here.
        /// </summary>
        public void DeleteSnapshotAndUncacheIt( Guid snapshotGuid )
        {
            _storage.ExclusivelyForStorageOrCacheVoid( () =>
            {
                _storage.DeleteSnapshotAndItsUsagesByGuid( snapshotGuid );
                _cachedSnapshotProperties.Remove( snapshotGuid );
            } );
        }

        /// <summary>
        /// Returns null when the snapshot has no cached properties.
        /// </summary>
        public VssSnapshotProperties GetSnapshotProperties( Guid snapshotGuid )
        {
            return _storage.ExclusivelyForStorageOrCache< VssSnapshotProperties >( () =>
            {
                if( !_cachedSnapshotProperties.ContainsKey( snapshotGuid ) )
                    return null;
                return _cachedSnapshotProperties[ snapshotGuid ];
            } );
        }

        public void ReleaseComponentsHeap()
        {
            _storage.ExclusivelyForStorageOrCacheVoid( () =>
            {
                foreach( var component in _componentsHeap.Values )
                {
                    component.Dispose();
                }
            } );
        }

        /// <summary>
        /// Holding the reference keeps the components object from being collected while its
        /// snapshot is in use. This runs without the lock, and a second call for the same snapshot
        /// throws because Dictionary.Add rejects repeated keys.
        /// </summary>
        public void SaveBackupComponentsFromGarbageCollection( Guid snapshot, IVssBackupComponents components )
        {
            _componentsHeap.Add( snapshot, components );
        }

        public delegate void ActionOnIBardSnapshot( VssSnapshotProperties snapshot );

        /// <summary>
        /// Runs the action on each cached snapshot that still exists. Snapshots found missing, or
        /// for which the action throws VssObjectNotFoundException, are deleted from storage and
        /// cache after the loop, because removing from _cachedSnapshotProperties during enumeration
        /// would throw. Any other exception escapes before that deletion runs.
        /// </summary>
        public void DoOnAllIBardSnapshots( ActionOnIBardSnapshot action )
        {
            _storage.ExclusivelyForStorageOrCacheVoid( () =>
            {
                var snapshotsIdsToDelete = new List< Guid >();
                foreach( var snapshotId in _cachedSnapshotProperties.Keys )
                {
                    var snapshot = _cachedSnapshotProperties[ snapshotId ];

                    if( !SCMPathsHelper.SnapshotExists( snapshot ) )
                    {
                        snapshotsIdsToDelete.Add( snapshotId );
                        continue;
                    }
                    try
                    {
                        action( snapshot );
                    }
                    catch( VssObjectNotFoundException )
                    {
                        snapshotsIdsToDelete.Add( snapshotId );
                    }
                }
                foreach( var snapshotId in snapshotsIdsToDelete )
                {
                    DeleteSnapshotAndUncacheIt( snapshotId );
                }
            } );
        }

        /// <summary>
        /// Components objects kept per snapshot Guid; an entry is disposed and removed when
        /// DeleteAllSnapshots or DeleteUnusedSnapshots deletes its snapshot.
        /// </summary>
        private Dictionary< Guid, IVssBackupComponents > _componentsHeap = new Dictionary< Guid, IVssBackupComponents >();
        private Dictionary< Guid, VssSnapshotProperties > _cachedSnapshotProperties = new Dictionary< Guid, VssSnapshotProperties >();
        private readonly ShadowCopyManagerConfiguration _configuration;
        private readonly IUploadTasksStatistics _statistics;
        private readonly IDescriptionsStorage _storage;
        private readonly IVssFactory _vssImplementation;

        public SnapshotAndWorkingCopiesCache( IUploadTasksStatistics statistics, IDescriptionsStorage storage, IVssFactory implementation, ShadowCopyManagerConfiguration configuration )
        {
            _statistics = statistics;
            _storage = storage;
            _vssImplementation = implementation;
            _configuration = configuration;
            LoadSnapshotPropertiesCache();
            CleanUpUnusedCopiesAndSnapshots();
        }

        /// <summary>
        /// Runs without the lock, during construction only. Each stored snapshot Guid is looked up
        /// in VSS: found ones are cached, and missing ones are removed from storage after the loop,
        /// because GetSnapshots returns the live key view.
        /// </summary>
        private void LoadSnapshotPropertiesCache()
        {
            using( var components = _vssImplementation.CreateVssBackupComponents() )
            {
                components.InitializeForBackup( null );
                SCMActionHelper.SetDefaultSnapshotContext( components );
                var snapshotUsages = _storage.GetSnapshots();
                var deleteThem = new List< Guid >();
                foreach( Guid usage in snapshotUsages )
                {
                    try
                    {
                        var usageData = components.GetSnapshotProperties( usage );

                        _cachedSnapshotProperties.Add( usage, usageData );
                    }
                    catch( VssObjectNotFoundException )
                    {
                        deleteThem.Add( usage );
                    }

                }
                foreach( var deleteTheUsage in deleteThem )
                    _storage.DeleteSnapshotAndItsUsagesByGuid( deleteTheUsage );
            }
        }

        /// <summary>
        /// Removes usages whose transfer group no longer exists in the statistics; they are
        /// collected first because GetSnapshotUsages is a live key view.
        /// </summary>
        private void DeleteUnusedSnapshotUsages()
        {
            ICollection< Guid > snapshotUsages = _storage.GetSnapshotUsages();

            List< Guid > usagesToDelete = new List< Guid > ();
            foreach( Guid usageGuid in snapshotUsages )
            {
                if( !_statistics.ExistsTransferGroup( usageGuid ) )//no-one needs it anymore
                {
                    usagesToDelete.Add( usageGuid );
                }
            }

            foreach( Guid usageGuidToDelete in usagesToDelete )
            {
                _storage.DeleteSnapshotUsageByGroupGuid( usageGuidToDelete );
            }
        }

        /// <summary>
        /// Deletes, in VSS, storage and cache, every cached snapshot whose original volume maps to
        /// rootPath. The finally block removes the records and disposes any kept components even
        /// when VSS reports the snapshot already gone, so storage keeps no entry for a snapshot
        /// that no longer exists.
        /// </summary>
        public void DeleteAllSnapshots( string rootPath )
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                {
                    LinkedList< Guid > deletionList = new LinkedList< Guid >();
                    // This pass may itself remove snapshots VSS no longer has, before the matching
                    // ones are deleted below.
                    DoOnAllIBardSnapshots( ( properties ) =>
                    {
                        var directory = SCMPathsHelper.GetRootDirFromVolumeUUID( properties.OriginalVolumeName );
                        var snapshotData = _storage.GetSnapshotByGuid( properties.SnapshotId );
                        if( rootPath == directory )
                        {
                            deletionList.AddLast( snapshotData.SnapshotGuid );
                        }
                    } );

                    using( IVssBackupComponents components = _vssImplementation.CreateVssBackupComponents() )
                    {
                        components.InitializeForBackup( null );
                        SCMActionHelper.SetDefaultSnapshotContext( components ); 

                        foreach( Guid snapId in deletionList )
                        {
                            try
                            {
                                components.DeleteSnapshot( snapId, true );
                            }
                            catch( VssObjectNotFoundException )
                            {
                            }
                            finally
                            {
                                DeleteSnapshotAndUncacheIt( snapId );
                                if( _componentsHeap.ContainsKey( snapId ) )
                                {
                                    _componentsHeap[ snapId ].Dispose();
                                    _componentsHeap.Remove( snapId );
                                }
                            }
                        }
                    }
                } );
        }

        /// <summary>
        /// A snapshot is deleted only when no transfer group uses it and, in addition,
        /// CanUseSoOldSnapshot rejects it for the oldest pending transfer on its volume, or its
        /// creation time is after the current local time. Example: a snapshot with no groups
        /// created tomorrow is deleted, while one with a single group is kept whatever its age.
        /// </summary>
        private void DeleteUnusedSnapshots()
        {
            LinkedList< Guid > deletionList = new LinkedList< Guid >();
            DoOnAllIBardSnapshots( ( properties ) =>
            {
                var directory = SCMPathsHelper.GetRootDirFromVolumeUUID( properties.OriginalVolumeName );
                var lastUnsynchedTaskTime = _statistics.GetOldestTransferTask( directory );
                var snapshotData = _storage.GetSnapshotByGuid( properties.SnapshotId );
                var canUseSnapshot = SCMActionHelper.CanUseSoOldSnapshot( lastUnsynchedTaskTime, snapshotData.CreationTime );
                var futureSnapshot = snapshotData.CreationTime > DateTime.Now;
                if( _storage.GetTransferGroupsForSnapshot( snapshotData.SnapshotGuid ).Count <= 0 && ( !canUseSnapshot | futureSnapshot ) )
                {
                    deletionList.AddLast( snapshotData.SnapshotGuid );
                }
            } );

            using( IVssBackupComponents components = _vssImplementation.CreateVssBackupComponents() )
            {
                components.InitializeForBackup( null );
                SCMActionHelper.SetDefaultSnapshotContext( components );

                foreach( Guid snapId in deletionList )
                {
                    try
                    {
                        components.DeleteSnapshot( snapId, true );
                    }
                    catch( VssObjectNotFoundException )
                    {
                    }
                    finally
                    {
                        DeleteSnapshotAndUncacheIt( snapId );
                        if( _componentsHeap.ContainsKey( snapId ) )
                        {
                            _componentsHeap[ snapId ].Dispose();
                            _componentsHeap.Remove( snapId );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A working copy whose transfer Id is gone from the statistics has its file deleted. The
        /// record is queued for removal only when File.Delete returns without throwing, which it
        /// also does when the file is already absent. A file that cannot be deleted keeps its
        /// record, so it is considered again on the next cleanup.
        /// </summary>
        private void DeleteUnusedWorkingCopies()
        {
            LinkedList< Guid > deletionList = new LinkedList< Guid >();

            ICollection< Guid > allWorkingCopies = _storage.GetWorkingCopies();
            foreach( Guid workingCopyId in allWorkingCopies )
            {
                WorkingCopyData copyData = _storage.GetWorkingCopyDescriptionByGuid( workingCopyId );
                string rootDirectory = System.IO.Path.GetPathRoot( copyData.OriginalPath );
                if( !_statistics.ExistsTransferId( workingCopyId ) )
                {
                    try
                    {
                        System.IO.File.Delete( SCMPathsHelper.GetWorkingCopyFileName( _configuration.WorkingCopyArea, copyData.TransferGroup, copyData.Id ) );
                        deletionList.AddLast( workingCopyId );
                    }
                    catch( System.IO.IOException )
                    {
                        if( System.IO.File.Exists( SCMPathsHelper.GetWorkingCopyFileName( _configuration.WorkingCopyArea, copyData.TransferGroup, copyData.Id ) ) )
                            continue;
                    }
                }
            }
            foreach( Guid wcGuid in deletionList )
            {
                _storage.DeleteWorkingCopyDescriptionByGuid( wcGuid );
            }


        }

        /// <summary>
        /// Order matters: stale usages are removed first, so that snapshots they held have zero
        /// transfer groups when DeleteUnusedSnapshots checks them and can be deleted in the same
        /// pass.
        /// </summary>
        public void CleanUpUnusedCopiesAndSnapshots()
        {
            _storage.ExclusivelyForStorageOrCacheVoid(
                () =>
                {
                    DeleteUnusedSnapshotUsages();
                    DeleteUnusedSnapshots();
                    DeleteUnusedWorkingCopies();
                } );
        }
    }
}
