/*
 * Records runs of multi-database backup tasks as occurrence rows. Each method works under the lock
 * manager's write lock on the tables it touches, with a context obtained from GetContext for the
 * optional options. Adding an occurrence prunes older rows for the same task, so the task keeps
 * only its previous latest occurrence and the new one. Identities returned to callers pair the
 * generated row id with the task's and the occurrence's API GUIDs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupOccurences
{
    public class MultiDbTaskOccurrencesRepository : DomainRepositoryBase, IMultiDbTaskOccurrencesRepository
    {
        public MultiDbTaskOccurrencesRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {
        }

        public async Task<MultiDbTaskOccurrenceIdentity> AddMultiDbTaskOcurrence(MultiDbTask multiDbTask, Guid occurrenceId, IDbAccessOptions dbOptions=null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.MultiDbTaskOccurrecne)))
            {
                var dbContext = GetContext(dbOptions);
                
                // Attaching makes the context track the passed task as an existing entity. Adding
                // the occurrence that references it then does not insert the task again.
                dbContext.Attach(multiDbTask);

                var occurrence = new MultiDbTaskOccurrence()
                {
                    StartTime = DateTime.Now,
                    ApiId = occurrenceId,
                    MultiDbTask = multiDbTask
                };
                
                // Example: existing ids 4, 7 and 9 are all loaded. Removing the last leaves 4 and
                // 7 to delete, so after saving only 9 and the new row remain. With no rows,
                // nothing is deleted.
                var occurrencesToRemove = await dbContext.MultiDbTaskOccurrences
                    .Where(x=>x.MultiDbTaskId==multiDbTask.Id)
                    .OrderBy(x=>x.Id)
                    .ToListAsync();
                
                if (occurrencesToRemove.Any())
                    occurrencesToRemove.Remove(occurrencesToRemove.Last());

                dbContext.MultiDbTaskOccurrences.RemoveRange(occurrencesToRemove);
                
                dbContext.MultiDbTaskOccurrences.Add(occurrence);

                await dbContext.SaveChangesAsync();

                // Read after SaveChangesAsync, when the database-generated Id has been filled in.
                return new MultiDbTaskOccurrenceIdentity(occurrence.Id, occurrence.MultiDbTask.ApiID, occurrence.ApiId);
            }
        }

        public async Task UpdateMultiDbTaskOccurrence(Status status, long occurrenceId, IDbAccessOptions dbOptions=null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTaskOccurrecne)))
            {
                var dbContext = GetContext(dbOptions);
                
                var occurrence = dbContext.MultiDbTaskOccurrences
                    .FirstOrDefault(x=>x.Id==occurrenceId);

                if (occurrence != null && status.Outcome.HasValue)
                {
                    // Outcome stores only the first character of the enum member's name. Nothing
                    // is written when the row is missing or the status carries no outcome.
                    occurrence.Outcome = status.Outcome.Value.ToString()[0].ToString();
                
                    await dbContext.SaveChangesAsync();
                }
            }
        }

        public async Task<MultiDbTaskOccurrenceIdentity> GetMultiDbTaskOccurrence(MultiDbTask multiDbTask, Guid occurrenceId, IDbAccessOptions dbOptions=null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.MultiDbTaskOccurrecne)))
            {
                var dbContext = GetContext(dbOptions);
                dbContext.Attach(multiDbTask);

                // Include loads the task so its ApiID can be read. FirstAsync throws
                // InvalidOperationException if no occurrence has this GUID for the task.
                var multiDbTaskOccurrence = await dbContext.MultiDbTaskOccurrences
                    .Include(multiDbTaskOccurrence => multiDbTaskOccurrence.MultiDbTask)
                    .FirstAsync(occurrence => occurrence.ApiId == occurrenceId && occurrence.MultiDbTaskId == multiDbTask.Id);

                return new MultiDbTaskOccurrenceIdentity(multiDbTaskOccurrence.Id,
                    multiDbTaskOccurrence.MultiDbTask.ApiID, multiDbTaskOccurrence.ApiId);
            }
        }
    }
}
