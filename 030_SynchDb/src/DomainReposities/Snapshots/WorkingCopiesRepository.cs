/*
 * Reads, updates and deletes working copy records under locks on the WorkingCopies table, with
 * each method getting its context from the optional access options. Rows keep their copy GUID,
 * underlying snapshot and transfer group as byte arrays, which the listing turns back into Guid
 * values. Updates change only the stored hash sum.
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
    public class WorkingCopiesRepository : DomainRepositoryBase, IWorkingCopiesRepository
    {
        public WorkingCopiesRepository(IDbAccessLockManager lockManager,
                                       ILogger logger,
                                       IContextFromOptionsRetriever contextRetriever)
            : base(lockManager, logger, contextRetriever)
        {

        }

        public ICollection<WorkingCopyData> GetAllWorkingCopies(CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.WorkingCopies)))
            {
                var ctx = GetContext(dbOptions);
                // ToList forces the query to run inside the read lock. Three byte-array columns
                // become Guids, and any that is not 16 bytes makes new Guid throw.
                return ctx.WorkingCopies.Select(w => new WorkingCopyData(w.Id, new Guid(w.CopyGuid), w.CopyHashsum, w.OriginalPath, new Guid(w.UnderlyingSnapshot), w.CreationTime, new Guid(w.TransferGroup))).ToList();
            }
        }

        public void UpdateWorkingCopy(WorkingCopyData workingCopy, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.WorkingCopies)))
            {
                var ctx = GetContext(dbOptions);
                WorkingCopies wc = ctx.WorkingCopies.FirstOrDefault(x => x.Id == workingCopy.Id);
                // An unknown id returns silently, without the log entry that deletion writes.
                if (wc == null) return;
                // Only the hash sum is copied; this update ignores the path, GUIDs and creation
                // time in workingCopy.
                wc.CopyHashsum = workingCopy.CopyHashSum;
                ctx.SaveChanges();
            }
        }

        public void DeleteSingleWorkingCopy(WorkingCopyData workingCopy, CoreStructure.IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.WorkingCopies)))
            {
                var ctx = GetContext(dbOptions);
                WorkingCopies wc = ctx.WorkingCopies.FirstOrDefault(x => x.Id == workingCopy.Id);
                // A missing row is logged at Info level, and the method returns without saving.
                if(wc == null)
                {
                    _logger.Info($"Deleting working copy: Can not find working copy with id = {workingCopy.Id}");
                    return;
                }
                ctx.WorkingCopies.Remove(wc);
                ctx.SaveChanges();
            }
        }
    }
}
