/*
 * Keeps occurrence rows for multi-file backup tasks, where the latest run of a task is the row
 * with the greatest StartTime. Adding a run keeps only the previous latest row and the new one.
 * Updating a run completes that latest row with its outcome and end time, so an update applies to
 * whichever run was added last. Writes to multi-file occurrences lock MultiFileTaskOccurrecnes,
 * while the latest-occurrence read and the BackupId rewrite lock BackupTaskOccurrence.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using Helpers;


namespace SynchDb.DomainReposities.BackupOccurences
{
    public class MultiFileTaskOccurrencesRepository :DomainRepositoryBase, IMultiFileTaskOccurrencesRepository
    {
        public MultiFileTaskOccurrencesRepository(IDbAccessLockManager lockManager, ILogger logger,
            IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {
        }
        
        public async Task AddMultiFileTaskOccurrence(MultiFileTask multiFileTask)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTaskOccurrecnes)))
            {
                var dbContext = GetContext(null);
                
                // Attaching tracks the task as an existing entity, so saving inserts only the new
                // occurrence.
                dbContext.Attach(multiFileTask);
                
                var newOccurrence = new MultiFileTaskOccurrences()
                {
                    StartTime = System.DateTime.Now,
                    MultiFileTask = multiFileTask
                };
            
                // Ordered by StartTime, so the last element is the most recent run and the only
                // earlier row kept. Example: runs at 08:00, 09:00 and 10:00 leave the 10:00 run
                // plus the new one.
                var occurrencesToRemove = await dbContext.MultiFileTaskOccurrence
                    .Where(x=>x.MultiFileTaskId==multiFileTask.Id)
                    .OrderBy(x=>x.StartTime)
                    .ToListAsync();

                if (occurrencesToRemove.Any())
                    occurrencesToRemove.Remove(occurrencesToRemove.Last());

                dbContext.MultiFileTaskOccurrence.RemoveRange(occurrencesToRemove);
                dbContext.MultiFileTaskOccurrence.Add(newOccurrence);

                await dbContext.SaveChangesAsync();
            }
        }

        public async Task UpdateFileBackupOccurrence(Status status, long multiFileTaskId)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiFileTaskOccurrecnes)))
            {
                var dbContext = GetContext(null);
                
                // Picks the task's most recent run by StartTime. If the task has none, or the
                // status has no outcome, nothing changes.
                var occurrence = dbContext.MultiFileTaskOccurrence
                    .OrderBy(x=>x.StartTime)
                    .LastOrDefault(x=>x.MultiFileTaskId==multiFileTaskId);

                if (occurrence != null && status.Outcome.HasValue)
                {
                    // Only the first character of the enum member's name is stored. EndTime takes
                    // local time, as StartTime does.
                    occurrence.Outcome = status.Outcome.Value.ToString()[0].ToString();
                    occurrence.EndTime = System.DateTime.Now;
                
                    await dbContext.SaveChangesAsync();
                }
            }
        }
        
        
        public MultiFileTaskOccurrences GetLatestMultiFileTaskOccurrence(long multiFileTaskId, IDbAccessOptions dbOptions=null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var dbContext = GetContext(dbOptions);
                
                // Returns null when the task has no occurrences.
                var latestOccurrence = dbContext.MultiFileTaskOccurrence
                    .Where(occurrence => occurrence.MultiFileTaskId == multiFileTaskId)
                    .OrderByDescending(occurrence => occurrence.StartTime)
                    .FirstOrDefault();

                return latestOccurrence;
            }
        }

        public void ChangeBackupIdForFileBackupOccurences(long newBackupId, long oldBackupId, IDbAccessOptions context = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTaskOccurrence)))
            {
                var dbContext = GetContext(context);

                // Only BackupTaskOccurences rows whose BackupType is "F" move from the old backup
                // id to the new one. The rows are loaded first, changed in memory, and written by
                // the single SaveChanges call that follows.
                dbContext.BackupTaskOccurences.Where(x=>x.BackupId==oldBackupId && x.BackupType=='F'.ToString()).ToList().ForEach(x=>x.BackupId=newBackupId);
                    
                dbContext.SaveChanges();
            }
        }
    }
}
