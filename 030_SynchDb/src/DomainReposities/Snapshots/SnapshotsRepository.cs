/*
 * Lists, adds and deletes snapshot records, each holding an id, a GUID stored as bytes and a
 * creation time. Each method gets its context from the optional access options and works inside a
 * lock on the Snapshots table: a read lock for the listing, a write lock for inserting or
 * removing. Inserts write the generated id back into the SnapshotData that was passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.Snapshots
{
    public class SnapshotsRepository : DomainRepositoryBase, ISnapshotsRepository
    {
        public SnapshotsRepository(IDbAccessLockManager lockManager,
                                   ILogger logger, 
                                   IContextFromOptionsRetriever contextRetriever)
            : base(lockManager, logger, contextRetriever)
        {

        }

        public ICollection<SnapshotData> GetAllSnapshots(CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Snapshots)))
            {
                var ctx = GetContext(dbOptions);
                // ToList materializes the query before the read lock ends. Each stored GUID must
                // be 16 bytes for new Guid to succeed.
                return ctx.Snapshots.Select(s => new SnapshotData(s.Id, new Guid(s.SnapshotGuid), s.CreationTime)).ToList();
            }
        }

        public void AddSnapshot(SnapshotData snapshotData, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Snapshots)))
            {
                var ctx = GetContext(dbOptions);

                var newSnapshot = new SynchDb.Models.Snapshots()
                {
                    SnapshotGuid = snapshotData.SnapshotGuid.ToByteArray(),
                    CreationTime = snapshotData.CreationTime
                };
                Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry<SynchDb.Models.Snapshots> column = ctx.Snapshots.Add(newSnapshot);
                ctx.SaveChanges();
                // The entry returned by Add tracks the same entity, so after SaveChanges its Id
                // holds the generated key. That key replaces whatever Id the caller passed in.
                snapshotData.Id = column.Entity.Id;
            }
        }

        public void DeleteSingleSnapshot(SnapshotData snapshot, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Snapshots)))
            {
                var ctx = GetContext(dbOptions);
                SynchDb.Models.Snapshots storedSnapshot = ctx.Snapshots.FirstOrDefault(x => x.Id == snapshot.Id);
                // The lookup is by Id only; an unknown id is logged as a warning and nothing is
                // deleted.
                if(storedSnapshot == null)
                {
                    _logger.Warn("{message} {snapshotId}", "Snapshot deletion - can not find snapshot", snapshot.Id);
                    return;
                }
                ctx.Snapshots.Remove(storedSnapshot);
                ctx.SaveChanges();
            }
        }
    }
}
