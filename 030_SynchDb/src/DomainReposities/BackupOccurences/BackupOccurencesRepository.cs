/*
 * Stores and reads backup task occurrence rows, one per transfer group run, keyed by its guid
 * string. Each method takes a read or write lock on the tables it touches and gets a context from
 * GetContext(dbOptions). Its query or SaveChanges finishes before the using block releases the
 * lock. Status, outcome and type enums are saved as one-character strings made by casting the enum
 * to char, and the read filters compare against strings built the same way.
 * InsertOrUpdateBackupOccurence creates a row on the first report and updates it on later ones,
 * and RemoveOldBackupOccurences drops rows started over a month ago.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TransferTasksManagement;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupOccurences
{
    public class BackupOccurencesRepository : DomainRepositoryBase, IBackupOccurencesRepository
    {
        public BackupOccurencesRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager,
            logger, contextRetriever)
        { }

        /// <summary>
        /// The guid decides between insert and update. An update changes only status, outcome,
        /// detailed status and possibly EndTime, so a backupId, type or parent passed on a later
        /// call is ignored.
        /// </summary>
        public void InsertOrUpdateBackupOccurence(TransferGroupStatus status, TransferGroupOutcome outcome, string guid, long backupId,
            TransferGroupType type, TransferGroupDetailedStatus detailedStatus, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId, IDbAccessOptions dbOptions = null)
        {
            // Both tables are locked because a new database row reads MultiDbTaskOccurrences to attach
            // its parent.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTaskOccurrence, TableType.MultiDbTaskOccurrecne)))
            {
                var context = GetContext(dbOptions);                
                var backupOccurence =
                    context.BackupTaskOccurences.FirstOrDefault(a => object.Equals(a.BackupGuid, guid));
                if (backupOccurence == null)
                {

                    MultiDbTaskOccurrence multiDbTaskOccurrence = null;
                    if (type == TransferGroupType.Database)
                    {
                        // Single throws if no multi-db occurrence has the given local id, so a
                        // database run needs its parent row saved first; multiDbTaskRemoteId must not
                        // be null here.
                        multiDbTaskOccurrence = context.MultiDbTaskOccurrences.Single(x => x.Id == multiDbTaskRemoteId.MultiDbBackupTaskOccurrenceLocalId);
                    }
                    // Each enum is saved as the one-character string of its value cast to char, so
                    // an underlying value of 65 becomes "A". StartTime is stamped here in local
                    // time, and EndTime is left unset.
                    var record = new BackupTaskOccurences()
                    {
                        BackupGuid = guid,
                        BackupId = backupId,
                        StartTime = DateTime.Now,
                        Status = ((char)status).ToString(),
                        Outcome = ((char)outcome).ToString(),
                        BackupType = ((char)type).ToString(),
                        DetailedStatus = (int)detailedStatus,
                        MultiDbTaskOccurrence = multiDbTaskOccurrence
                    };

                    context.BackupTaskOccurences.Add(record);
                }
                else
                {
                    backupOccurence.Status = ((char)status).ToString();
                    backupOccurence.Outcome = ((char)outcome).ToString();
                    backupOccurence.DetailedStatus = (int)detailedStatus;
                    // EndTime is stamped whenever outcome is not None, so repeated final reports
                    // move it to the time of the latest call.
                    if (outcome != TransferGroupOutcome.None)
                    {
                        backupOccurence.EndTime = DateTime.Now;
                    }
                }

                // One SaveChanges covers both branches and runs inside the write lock, so the guid
                // lookup and the write are not split by another caller holding that lock.
                context.SaveChanges();
            }
        }


        /// <summary>
        /// Overwrites the row found by guid with every field of backupOccurence, and returns
        /// without change if no row has that guid. BackupId and the parent link are kept.
        /// </summary>
        public void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence
            , IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                var backupOccurenceLocal =
                    context.BackupTaskOccurences.FirstOrDefault(x => x.BackupGuid == guid);

                if (backupOccurenceLocal == null)
                    return;

                backupOccurenceLocal.StartTime = (DateTime)backupOccurence.StartTime;
                // The row's guid is replaced with backupOccurence.Guid, so if the two differ,
                // later lookups must use the new value.
                backupOccurenceLocal.BackupGuid = backupOccurence.Guid;
                backupOccurenceLocal.BackupType = ((char)backupOccurence.Type).ToString();
                backupOccurenceLocal.EndTime = (DateTime)backupOccurence.EndTime;
                backupOccurenceLocal.Status = ((char)backupOccurence.Status).ToString();
                backupOccurenceLocal.Outcome = ((char)backupOccurence.Outcome).ToString();
                backupOccurenceLocal.DetailedStatus = (int)backupOccurence.DetailedStatus;
                context.SaveChanges();
            }
        }

        public IEnumerable<IBackupOccurence> GetBackupHistoryByBackupId(long backupId,
            IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                // Only runs whose EndTime falls within the last month, by local time, are
                // returned, newest end first. Rows not yet given an EndTime fail the comparison
                // and are left out.
                DateTime dateLimit = DateTime.Now.AddMonths(-1);
                return context.BackupTaskOccurences.Where(x => x.BackupId == backupId && x.EndTime >= dateLimit)
                    .Select(x => x.ToBackupOccurence())
                    .OrderByDescending(t => t.EndTime).ToList();
            }
        }

        public IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences(IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                // "A" is the char form of whichever TransferGroupStatus member has the underlying
                // value 'A'. Rows saved with any other status are skipped.
                return context.BackupTaskOccurences.Where(x => x.Status.Equals("A"))
                    .Select(x => x.ToBackupOccurence()).ToList();
            }
        }
        
        public IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long rootNodeRemoteId,
            TransferGroupType? type , IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                // A null type returns rows of every type for the id. AsEnumerable makes the
                // ToBackupOccurence mapping run in memory after the filtered rows are loaded.
                return context.BackupTaskOccurences.Where(x => x.BackupId == rootNodeRemoteId &&
                                                    ( !type.HasValue || x.BackupType == ((char)type).ToString())).AsEnumerable()
                                                   .Select(x => x.ToBackupOccurence()).ToList();
            }
        }

        public IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);                
                var backupOccurence =
                    context.BackupTaskOccurences.FirstOrDefault(x => x.BackupGuid == guid.ToString());
                return backupOccurence?.ToBackupOccurence();
            }
        }

        public IBackupOccurence GetNewestBackupOccurenceByTransferGroupId(long backupId, TransferGroupType? type, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                var backupOccurence =
                                    context.BackupTaskOccurences.Where(x => x.BackupId == backupId &&
                                                                (!type.HasValue || x.BackupType == ((char)type).ToString()))
                                                .OrderByDescending(x => x.Id).FirstOrDefault();
                return backupOccurence?.ToBackupOccurence();
            }
        }
                

        public void RemoveBackupOccurences(long backupId,
            IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                // Removes every occurrence of this backup id in a single SaveChanges.
                var backupOccurences = context.BackupTaskOccurences.Where(x => x.BackupId == backupId);
                context.BackupTaskOccurences.RemoveRange(backupOccurences);
                context.SaveChanges();
            }
        }

        public void RemoveOldBackupOccurences(IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var context = GetContext(dbOptions);
                // The cutoff is one calendar month before now, in local time, measured on
                // StartTime. AddMonths clamps the day, so from the 31st it lands on the last day
                // of a shorter previous month.
                var date = DateTime.Now.AddMonths(-1);
                var backupOccurences = context.BackupTaskOccurences.Where(x => x.StartTime < date);
                context.BackupTaskOccurences.RemoveRange(backupOccurences);
                context.SaveChanges();
            }
        }
    }
}
