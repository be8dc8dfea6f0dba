/*
 * Keeps in-memory dictionaries of snapshots, working copies and snapshot usages that mirror the
 * synchronization database. It loads every record once at construction. Afterwards each add,
 * update or delete is written both to the dictionaries and to the database, under a database write
 * lock taken separately for that call. Snapshots are indexed twice, by Guid and by numeric Id, so
 * a usage, which stores only a snapshot Id, can be followed back to its snapshot Guid. Reads are
 * served from memory only, and a separate object lock lets callers run several calls as one
 * exclusive step.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    public class LocalDatabaseDescriptionStorage : IDescriptionsStorage
    {
        readonly IDictionary< Guid, WorkingCopyData > _workingCopies = new Dictionary< Guid, WorkingCopyData >();
        readonly IDictionary< Guid, SnapshotData > _shadowCopies = new Dictionary< Guid, SnapshotData >();
        /// <summary>
        /// Keyed by TransferGroupGuid, so each transfer group maps to at most one usage; the
        /// usage's SnapshotId points into _snapshotsById, not into _shadowCopies.
        /// </summary>
        readonly IDictionary< Guid, SnapshotUsageData > _snapshotUsages = new Dictionary< Guid, SnapshotUsageData >();
        /// <summary>
        /// Holds the same SnapshotData objects as _shadowCopies, and every add and delete of a
        /// snapshot updates both maps.
        /// </summary>
        readonly IDictionary< long, SnapshotData > _snapshotsById = new Dictionary< long, SnapshotData >();

        readonly ISynchronizationDatabase _synchronizationDatabase;
        
        /// <summary>
        /// Fills the maps from the database. Dictionary.Add throws on a repeated key, so duplicate
        /// Guids or Ids in the stored records make construction fail.
        /// </summary>
        private void PrepareStorage()
        {
            var snapshots = _synchronizationDatabase.GetAllSnapshots( null );
            foreach( var snapshot in snapshots )
            {
                _shadowCopies.Add( snapshot.SnapshotGuid, snapshot );
                _snapshotsById.Add( snapshot.Id, snapshot );
            }
            var workingCopies = _synchronizationDatabase.GetAllWorkingCopies( null );
            foreach( var workingCopy in workingCopies )
            {
                _workingCopies.Add( workingCopy.WorkingCopyGuid, workingCopy );
            }
            var snapshotUsages = _synchronizationDatabase.GetAllSnapshotUsages( null );
            foreach( var snapshotUsage in snapshotUsages )
            {
                _snapshotUsages.Add( snapshotUsage.TransferGroupGuid, snapshotUsage );
            }
        }

        public LocalDatabaseDescriptionStorage( ISynchronizationDatabase synchronizationDatabase )
        {
            _synchronizationDatabase = synchronizationDatabase;
            PrepareStorage();
        }

        /// <summary>
        /// The Guid map is written first, so a repeated SnapshotGuid throws before the database is
        /// touched; the Id map is written only after the database insert.
        /// </summary>
        public void AddSnapshot( SnapshotData description )
        {
            _shadowCopies.Add( description.SnapshotGuid, description );
            using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                _synchronizationDatabase.AddSnapshot( description, lck, null );
            _snapshotsById.Add( description.Id, description );
        }

        public void AddSnapshotUsage( SnapshotUsageData description )
        {
            _snapshotUsages.Add( description.TransferGroupGuid, description );
            using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                _synchronizationDatabase.AddSnapshotUsage( description, lck, null );
        }

        /// <summary>
        /// Unknown Guids are ignored; otherwise the entry is dropped from memory before its
        /// database row is deleted.
        /// </summary>
        public void DeleteWorkingCopyDescriptionByGuid( Guid workingCopyId )
        {
            if( _workingCopies.ContainsKey( workingCopyId ) )
            {
                var wc = _workingCopies[ workingCopyId ];
                _workingCopies.Remove( workingCopyId );
                using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                    _synchronizationDatabase.DeleteWorkingCopy( wc, lck, null );
            }
        }

        /// <summary>
        /// Removes the snapshot from both maps and the database, then removes every usage whose
        /// SnapshotId equals the snapshot's Id. Example: for snapshot Id 7, with usages for group A
        /// (SnapshotId 7) and group B (SnapshotId 3), only A is removed.
        /// </summary>
        public void DeleteSnapshotAndItsUsagesByGuid( Guid guid )
        {
            if( _shadowCopies.ContainsKey( guid ) )
            {
                var snapshot = _shadowCopies[ guid ];
                _shadowCopies.Remove( guid );
                _snapshotsById.Remove( snapshot.Id );
                using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                    _synchronizationDatabase.DeleteSnapshot( snapshot, lck, null );
                var snapshotUsages = GetSnapshotUsages();                                                             

                // Matching groups are gathered first because DeleteSnapshotUsageByGroupGuid
                // removes from _snapshotUsages, and changing a Dictionary while enumerating its
                // Keys throws InvalidOperationException.
                var usagesToDelete = new List< Guid >();
                foreach( var usage in snapshotUsages )
                {
                    var snapshotUsageData = _snapshotUsages[ usage ];
                    if( snapshotUsageData.SnapshotId == snapshot.Id )
                        usagesToDelete.Add( snapshotUsageData.TransferGroupGuid );
                }

                foreach( var usage in usagesToDelete )
                    DeleteSnapshotUsageByGroupGuid( usage );
            }
        }

        public void DeleteSnapshotUsageByGroupGuid( Guid transferGroupGuid )
        {
            if( _snapshotUsages.ContainsKey( transferGroupGuid ) )
            {
                var snapshotUsage = _snapshotUsages[ transferGroupGuid ];
                _snapshotUsages.Remove( transferGroupGuid );
                using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                    _synchronizationDatabase.DeleteSnapshotUsage( snapshotUsage, lck, null );
            }
        }

        public WorkingCopyData GetWorkingCopyDescriptionByGuid( Guid workingCopyId )
        {
            if( _workingCopies.ContainsKey( workingCopyId ) )
                return _workingCopies[ workingCopyId ];
            return null;
        }

        public SnapshotData GetSnapshotByGuid( Guid guid )
        {
            if( _shadowCopies.ContainsKey( guid ) )
                return _shadowCopies[ guid ];
            return null;
        }

        /// <summary>
        /// Returns the live Keys view, which changes as entries are added or removed, so callers
        /// that delete while iterating must collect the Guids first.
        /// </summary>
        public ICollection< Guid > GetWorkingCopies()
        {
            return _workingCopies.Keys;
        }

        public ICollection< Guid > GetSnapshots()
        {
            return _shadowCopies.Keys;
        }

        /// <summary>
        /// Only known working copies are updated; an unknown WorkingCopyGuid is silently ignored
        /// and nothing reaches the database. Remove followed by Add replaces the stored object with
        /// the instance passed in.
        /// </summary>
        public void UpdateWorkingCopy( WorkingCopyData workingCopy )
        {
            if( _workingCopies.ContainsKey( workingCopy.WorkingCopyGuid ) )
            {
                _workingCopies.Remove( workingCopy.WorkingCopyGuid );
                _workingCopies.Add( workingCopy.WorkingCopyGuid, workingCopy );
                using( var lck = _synchronizationDatabase.GetDatabaseWriteLock( false ) )
                    _synchronizationDatabase.UpdateWorkingCopy( workingCopy, lck, null );
            }
        }

        /// <summary>
        /// Resolves the group to its usage, the usage's snapshot Id to the snapshot, and returns
        /// that snapshot's Guid. Returns Guid.Empty if the group has no usage or its snapshot Id is
        /// not in memory.
        /// </summary>
        public Guid GetSnapshotUsedByGroup( Guid transferGroup )
        {
            if( _snapshotUsages.ContainsKey( transferGroup ) )
            {
                var usage = _snapshotUsages[ transferGroup ];
                if( !_snapshotsById.ContainsKey( usage.SnapshotId ) )
                    return Guid.Empty;
                return _snapshotsById[ usage.SnapshotId ].SnapshotGuid;
            }
            return Guid.Empty;
        }

        public ICollection< Guid > GetSnapshotUsages()
        {
            return _snapshotUsages.Keys;
        }

        private readonly object _consistencyLock = new object();

        /// <summary>
        /// The lock is a Monitor, so the same thread may re-enter it from a nested call. The
        /// storage's own methods do not take it, so exclusion holds only for work wrapped in this
        /// method or in ExclusivelyForStorageOrCacheVoid.
        /// </summary>
        public T ExclusivelyForStorageOrCache< T >( ExclusiveOnStorageOrCacheAction< T > action )
        {
            lock( _consistencyLock )
            {
                return action();
            }
        }

        public void ExclusivelyForStorageOrCacheVoid( ExclusiveOnStorageOrCacheVoidAction action )
        {
            lock( _consistencyLock )
            {
                action();
            }
        }


        /// <summary>
        /// Takes a snapshot Guid despite the parameter name. It converts the Guid to the numeric Id
        /// and scans all usages. Returns a new list, which is empty when the Guid is unknown.
        /// </summary>
        public ICollection< Guid > GetTransferGroupsForSnapshot( Guid snapshotId )
        {
            ICollection< Guid > transferGroups = new List< Guid >();
            if( !_shadowCopies.ContainsKey( snapshotId ) )
                return transferGroups;
            var id = _shadowCopies[ snapshotId ].Id;
            foreach( var usage in _snapshotUsages.Values )
                if( usage.SnapshotId == id )
                    transferGroups.Add( usage.TransferGroupGuid );
            return transferGroups;
        }
    }
}
