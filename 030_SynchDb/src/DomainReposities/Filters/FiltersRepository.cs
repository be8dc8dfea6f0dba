/*
 * Stores backup filters and reads them back, and links a filter to a root node, using the context
 * that GetContext resolves from the optional options. Each method holds a lock from the shared
 * lock manager for the whole call, keyed by the table it touches. Inserts and updates take write
 * locks and lookups take read locks. Inserts copy the API model's fields onto a new entity, save
 * it, and return the key that the save assigns.
 */
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using System.Linq;

namespace SynchDb.DomainReposities.Filters
{
    public class FiltersRepository : DomainRepositoryBase, IFiltersRepository
    {
        public FiltersRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) 
            : base(lockManager, logger, contextRetriever)
        { }

        /// <summary>
        /// The returned Id is only filled in once SaveChanges inserts the row. The write lock on
        /// the database backup filter table covers both the add and the save.
        /// </summary>
        public long AddDatabaseBackupFilter(DatabaseFilterApiModel filter, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.DatabaseBackupFilter)))
            {
                var model = new DatabaseBackupFilter
                {
                    FilterType = filter.Type,
                    Mask = filter.Mask
                };
                var context = GetContext(dbOptions);
                context.DatabaseBackupFilters.Add(model);
                context.SaveChanges();
                return model.Id;
            }
        }

        /// <summary>
        /// Follows the same pattern as the database variant and also copies the three skip flags
        /// for hidden, system and temp files.
        /// </summary>
        public long AddFileBackupFilter(FileFilterApiModel filter, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.FileBackupFilter)))
            {
                var model = new FileBackupFilter
                {
                    FilterType = filter.Type,
                    Mask = filter.Mask,
                    SkipHiddenFiles = filter.SkipHiddenFiles,
                    SkipSystemFiles = filter.SkipSystemFiles,
                    SkipTempFiles = filter.SkipTempFiles
                };
                var context = GetContext(dbOptions);
                context.FileBackupFilters.Add(model);
                context.SaveChanges();
                return model.Id;
            }
        }

        /// <summary>
        /// Reads from the Filters table, not from the file or database backup filter tables, and
        /// returns null when no row has the given Id.
        /// </summary>
        public Filter GetOldFilter(long filterId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Filters)))
            {
                var context = GetContext(dbOptions);
                return context.Filters.FirstOrDefault(x => x.Id == filterId);
            }
        }

        /// <summary>
        /// Returns null when no file backup filter matches filterId.
        /// </summary>
        public FileBackupFilter GetFileBackupFilter(long? filterId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.FileBackupFilter)))
            {
                var context = GetContext(dbOptions);
                var filter = context.FileBackupFilters.FirstOrDefault(f => f.Id == filterId);
                return filter;
            }
        }

        /// <summary>
        /// Points an existing root node at a filter by setting its IdFilter and saving.
        /// SingleOrDefault throws if more than one root node shares the Id.
        /// </summary>
        public void UpdateOldRootNodesFilter(long rootNodeId, long filterId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var context = GetContext(dbOptions);
                var rn = context.RootNodes.SingleOrDefault(x => x.Id == rootNodeId);
                rn.IdFilter = filterId;

                context.SaveChanges();
            }
        }
    }
}
