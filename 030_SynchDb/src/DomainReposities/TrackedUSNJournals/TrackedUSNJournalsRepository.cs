/*
 * Stores one row per synchronization root for its USN journal: the root path, the journal id and
 * the next record number. It converts these rows to and from USNJournalTrackingData. Each method
 * takes the UsnTrackingData table lock before getting a context: a write lock for adding and
 * updating, a read lock for listing. Reads go through TrackedUsnJournalDict, which loads the whole
 * table keyed by row id.
 */
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using System.Collections.Generic;
using System.Linq;

namespace SynchDb.DomainReposities.TrackedUSNJournals
{
    public class TrackedUSNJournalsRepository : DomainRepositoryBase, ITrackedUSNJournalsRepository
    {
        public TrackedUSNJournalsRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever)
            : base(lockManager, logger, contextRetriever)
        {
        }
        
        public void AddUSNTrackingData(USNJournalTrackingData trackingData, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.UsnTrackingData)))
            {
                var dbContext = GetContext(dbOptions);
                // The journal id is stored as a signed long. In the default unchecked context the
                // cast keeps the bit pattern, so an unsigned id of 2^63 is stored as
                // long.MinValue, and GetAllUSNTrackingData casts it back to 2^63.
                var trackedUSNObject = new TrackedUsnjournals
                {
                    SynchronizationRoot = trackingData.SynchronizationRoot.FullPath,
                    JournalId = (long)trackingData.JournalID,
                    NextUsnrecord = trackingData.NextUSNRecord
                };
                dbContext.TrackedUSNJournals.Add(trackedUSNObject);
                dbContext.SaveChanges();
                // This runs after SaveChanges, so the key assigned on save is already on the
                // entity. The caller's object needs that id for later UpdateUSNTrackingData calls
                // to find its row.
                trackingData.Id = trackedUSNObject.ID;
            }
        }

        public ICollection<USNJournalTrackingData> GetAllUSNTrackingData(IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.UsnTrackingData)))
            {
                var dbContext = GetContext(dbOptions);
                // ToList runs the query while the read lock is still held, so no rows are read
                // after the lock is released.
                return TrackedUsnJournalDict(dbContext).Select(x =>
                    new USNJournalTrackingData(x.Value.ID, IBardVisualRemotePath.Wrap(x.Value.SynchronizationRoot), (ulong)x.Value.JournalId, x.Value.NextUsnrecord)
                ).ToList();
            }
        }

        public void UpdateUSNTrackingData(USNJournalTrackingData trackingData, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.UsnTrackingData)))
            {
                var dbContext = GetContext(dbOptions);
                // An id with no row, such as one from data that was never added, returns without
                // writing anything.
                if (!TrackedUsnJournalDict(dbContext).ContainsKey(trackingData.Id)) return;
                var trackedUsnJournalObject = TrackedUsnJournalDict(dbContext)[trackingData.Id];
                trackedUsnJournalObject.JournalId = (long)trackingData.JournalID;
                // The loaded entity is changed in place, so the SaveChanges call below relies on
                // this context tracking it.
                trackedUsnJournalObject.NextUsnrecord = trackingData.NextUSNRecord;
                dbContext.SaveChanges();
            }
        }

        public Dictionary<long, TrackedUsnjournals> TrackedUsnJournalDict(SynchEntitiesDbContext dbContext)
        {

            return dbContext.TrackedUSNJournals.ToDictionary(x => x.ID);

        }
    }
}
