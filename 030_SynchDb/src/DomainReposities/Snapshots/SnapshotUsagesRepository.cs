/*
 * Stores and removes snapshot usages, each pairing a snapshot id with a transfer group GUID,
 * through a database context obtained from the optional access options. Every operation runs
 * inside a lock from the lock manager that lasts for its using block: a read lock for listing, a
 * write lock for changes. GUIDs are stored in rows as byte arrays and converted with
 * Guid.ToByteArray and the Guid(byte[]) constructor.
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
    public class SnapshotUsagesRepository : DomainRepositoryBase, ISnapshotUsagesRepository
    {
        public SnapshotUsagesRepository(IDbAccessLockManager lockManager,
                                        ILogger logger,
                                        IContextFromOptionsRetriever contextRetriever)
            : base(lockManager, logger, contextRetriever)
        {

        }

        public ICollection<SnapshotUsageData> GetAllSnapshotUsages(CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.SnapshotUsages)))
            {
                var ctx = GetContext(dbOptions);
                // ToList runs the query while the read lock is still held; a deferred query would
                // run only after the lock is released. new Guid throws if a stored value is not 16
                // bytes.
                return ctx.SnapshotUsages.Select(s => new SnapshotUsageData(s.Id, s.SnapshotId, new Guid(s.TransferGroupGuid))).ToList();
            }
        }

        public void AddSnapshotUsage(SnapshotUsageData snapshotUsage, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Snapshots, TableType.SnapshotUsages)))
            {
                var ctx = GetContext(dbOptions);
                SynchDb.Models.Snapshots sn = ctx.Snapshots.FirstOrDefault(s => s.Id == snapshotUsage.SnapshotId);
                // A missing snapshot only produces a warning, and the usage is still inserted with
                // its Snapshot navigation left null.
                if(sn == null)
                {
                    _logger.Warn("{message} {snapshotUsageId} {snapshotId}", "Inserting snapshot usage. Did not found snapshot.", snapshotUsage.Id, snapshotUsage.SnapshotId);
                }

                var newUsage = new SnapshotUsages() { TransferGroupGuid = snapshotUsage.TransferGroupGuid.ToByteArray(), Snapshot = sn};
                ctx.SnapshotUsages.Add(newUsage);
                ctx.SaveChanges();
                // SaveChanges fills in the generated key, which is copied back so the caller's
                // object carries the new id.
                snapshotUsage.Id = newUsage.Id;
            }
        }

        public void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            // A null argument returns before any lock is taken.
            if (snapshotUsage == null) return;

            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Snapshots, TableType.SnapshotUsages)))
            {
                var ctx = GetContext(dbOptions);
                SnapshotUsages su = ctx.SnapshotUsages.FirstOrDefault(x => x.Id == snapshotUsage.Id);
                if(su == null)
                {
                    _logger.Info($"Removing snapshot usage: Can not find snapshot usage with id = {snapshotUsage.Id}");
                    return;
                }
                ctx.SnapshotUsages.Remove(su);
                ctx.SaveChanges();
            }
        }
    }
}
