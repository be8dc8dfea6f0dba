/*
 * Saves backup history events to the database one at a time, with a per-instance lock around each
 * add and save.
 */
using SynchDb.Models;

namespace SynchDb
{
    public class BackupHistoryEventCRUD
    {
        private readonly SynchEntitiesDbContext _context;

        private readonly object _lock = new object();

        public BackupHistoryEventCRUD(SynchEntitiesDbContext context)
        {
            _context = context;
        }
        public void Add(BackupHistoryEvent eventBGackup)
        {
            // Holding the lock over both steps stops concurrent callers of this instance from
            // interleaving adds and saves on the shared context.
            lock (_lock)
            {
                _context.DatabaseBackupHistoryEvents.Add(eventBGackup);
                _context.SaveChanges();
            }
        }
    }
}
