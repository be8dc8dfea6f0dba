/*
 * Stores and looks up directory records in the synchronization database through an Entity
 * Framework Core context. Methods that take IDbAccessOptions get a context from GetContext inside
 * a read lock on the Directories table; the ones among them that write call SaveChanges before
 * leaving the lock. Overloads that take a SynchEntitiesDbContext take no lock, and apart from
 * RemoveDirectory they leave saving to the caller. AddFolders finds the deepest folder of a path
 * chain that is already stored and then creates the missing folders below it, each becoming the
 * parent of the next. Path lookups use predicates from PathsHelper.Directory.
 */
using BaseStructures;
using CoreStructure;
using GarraNia.Paths;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Helpers;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using static SynchDb.Helpers.PathsHelper;

namespace SynchDb.DomainReposities.FileSystem
{
    public class FoldersRepository : DomainRepositoryBase, IFoldersRepository
    {
        public FoldersRepository(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever) : base(lockManager, logger, contextRetriever)
        {

        }
        /// <summary>
        /// Copies the values of elem into a new IbardDirectory under parent; elem itself is not
        /// attached to the context. The record is saved before the lock is released.
        /// </summary>
        public void AddFolder(IMutableSynchronizedFolder elem, IbardDirectory parent, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                var db = GetContext(dbOptions);

                AddFolder(parent, elem.LocalPath, elem.RemotePath, elem.ModificationDate, elem.LastTransferStatus, elem.Status, elem.Revision, elem.DatabaseId, db);

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Builds the entity and adds it to the context but does not save, so several folders can
        /// be queued and then saved together by the caller. The casts work because elem is created
        /// as an IbardDirectory.
        /// </summary>
        public IbardDirectory AddFolder(IbardDirectory parent, IBardLocalPath localPath, IBardVisualRemotePath remotePath, DateTime modificationDate, LastTransferStatus lastTransferStatus,
            SynchronizationStatus status, long revision, long? databaseID, SynchEntitiesDbContext context)
        {
            IMutableSynchronizedElement elem = new IbardDirectory();
            elem.LocalPath = localPath;
            elem.RemotePath = remotePath;
            elem.ModificationDate = modificationDate;
            elem.LastTransferStatus = lastTransferStatus;
            elem.Status = status;
            elem.Revision = revision;
            elem.Parent = parent;
            elem.DatabaseId = databaseID;

            context.Directories.Add((IbardDirectory)elem);
            return (IbardDirectory)elem;
        }

        /// <summary>
        /// Creates the missing folders and saves them in one SaveChanges call, all under the
        /// Directories lock.
        /// </summary>
        public IbardDirectory AddFolders(IbardDirectory firstParent, LinkedList<IBardLocalPath> foldersBetweenRootNode, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                var db = GetContext(dbOptions);

                var toReturn = AddFolders(firstParent, foldersBetweenRootNode, db);

                db.SaveChanges();
                return toReturn;
            }
        }

        /// <summary>
        /// The list runs from the shallowest folder (First) to the deepest (Last), and each created
        /// folder is the parent of the next. Example: list [A, A/B, A/B/C] with only A stored. The
        /// scan back from A/B/C stops at A, then A/B is created under A and A/B/C under A/B, and
        /// A/B/C is returned. If no entry is stored, creation starts at First under firstParent. An
        /// empty list returns firstParent unchanged.
        /// </summary>
        public IbardDirectory AddFolders(IbardDirectory firstParent, LinkedList<IBardLocalPath> foldersBetweenRootNode, SynchEntitiesDbContext context)
        {
            SynchronizationStatus status = SynchronizationStatus.Synchronized; //will be overwriten in almost every cases except for the very first one. but this way we don't have to nullable it...
            IbardDirectory lastFoundValidParent = null;

            LinkedListNode<IBardLocalPath> nextToCreate = foldersBetweenRootNode.Last;
            //find last folder existing in db 
            while (nextToCreate != null)
            {
                var existingEntry = GetFolder(nextToCreate.Value, context);

                if (existingEntry != null)
                {
                    lastFoundValidParent = existingEntry;
                    break;
                }

                nextToCreate = nextToCreate.Previous;
            }

            IbardDirectory parentToUse;

            if (nextToCreate != null) //if at least one existing folder => we continue creating the rest of the folders from this point
            {
                // Created folders inherit the status of the stored ancestor they hang under.
                status = ((IMutableSynchronizedElement)lastFoundValidParent).Status;
                //we start from the very last child of our last existing file to create the children right from the next one
                nextToCreate = nextToCreate.Next;
                parentToUse = lastFoundValidParent;
            }
            else // the root parent directory doesn't exists
            {
                parentToUse = firstParent;
                nextToCreate = foldersBetweenRootNode.First;
            }

            while (nextToCreate != null)
            {
                var localPath = nextToCreate.Value;

                // New folders have no remote path, no database id, revision 0 and the minimum
                // date, and are marked Initial (no transfer recorded yet). They take the status of the stored ancestor
                // they were created under.
                var folder = AddFolder(parentToUse, localPath, null, DateTime.MinValue, LastTransferStatus.Initial, status, 0, null, context);

                parentToUse = folder;
                nextToCreate = nextToCreate.Next;
            }
            return parentToUse;
        }

        /// <summary>
        /// Loads files, the parent and the child directories (InverseParent) with the folder,
        /// without taking a lock, so the caller handles locking.
        /// </summary>
        public IbardDirectory GetFolder(IBardPath path, SynchEntitiesDbContext dbContext)
        {
            return dbContext.Directories.
                Include(d => d.Files).
                Include(x => x.Parent).
                Include(d => d.InverseParent).
                FirstOrDefault(PathsHelper.Directory(path));
        }
        public IbardDirectory GetFolder(IBardPath path, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                return GetContext(dbOptions).Directories.
                    Include(d => d.Files).
                    Include(x => x.Parent).
                    Include(d => d.InverseParent).
                    FirstOrDefault(PathsHelper.Directory(path));
            }
        }

        /// <summary>
        /// Matches remoteId against DatabaseId. Unlike GetFolder, the parent is not loaded.
        /// </summary>
        public ISynchronizedFolder GetFolderByRemoteId(long remoteId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                return GetContext(dbOptions).Directories.
                        Include(d => d.Files).
                    Include(d => d.InverseParent).
                        FirstOrDefault(d => d.DatabaseId == remoteId);
            }
        }

        /// <summary>
        /// Returns the database id for the parent directory of a directory at a given path.
        /// </summary>
        public long? GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath path, IDbAccessOptions context = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                // LocalPath must equal path.FullPath exactly. The result is null when no folder
                // matches, when the folder has no parent, or when the parent has no database id.
                var db = GetContext(context);
                var dir = db.Directories.Include(x => x.Parent).FirstOrDefault(x => x.LocalPath == path.FullPath);
                return dir?.Parent?.DatabaseId;
            }
        }

        public ICollection<ISynchronizedFolder> GetAllFoldersDataByLocalPath(IBardLocalPath pathToParentDirectory, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                // ToList forces the query to run while the lock is held. LoadFoldersRaw is
                // deferred, so without it the enumeration would happen after the lock is released.
                return LoadFoldersRaw(d => d.Parent != null && d.Parent.LocalPath == pathToParentDirectory.FullPath, dbOptions).Cast<ISynchronizedFolder>().ToList();
            }
        }

        /// <summary>
        /// Finds a folder at a given path without loading its FileData objects in memory.
        /// </summary>
        /// <param name="path">path of the directory we need to return</param>
        public IbardDirectory GetFolderWithoutFiles(IBardPath path, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                SynchEntitiesDbContext db = GetContext(dbOptions);
                return db.Directories.FirstOrDefault(PathsHelper.Directory(path));
            }
        }

        /// <summary>
        /// Removes the folder and saves at once. The caller's context and its locking are used.
        /// </summary>
        public void RemoveDirectory(IbardDirectory dirToRemove, SynchEntitiesDbContext dbContext)
        {
            dbContext.Directories.Remove(dirToRemove);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Walks up from dir and removes each folder that has no children and is Ignored. It stops
        /// at the first folder that has children or another status, or when there is no parent. The
        /// count of removals is returned. SaveChanges is not called, so the removals stay pending
        /// in the context until the caller saves.
        /// </summary>
        public int ClearIgnoredParentsWithNoChild(IMutableSynchronizedFolder dir, IDbAccessOptions dbOptions = null)
        {
            int toReturn = 0;
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                SynchEntitiesDbContext db = GetContext(dbOptions);

                while (dir != null && !dir.Children.Any() && dir.Status == SynchronizationStatus.Ignored)
                {
                    var parent = dir.Parent;
                    db.Directories.Remove(dir as IbardDirectory);
                    dir = parent;
                    toReturn++;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Checks whether a path is the localpath of a directory stored in the specified database context
        /// </summary>
        public bool PathContainsDirectory(string path, IDbAccessOptions dbOptions = null)
        {
            // StartsWith narrows the candidates in the database query, and
            // PathsHelper.PathContainsElement then decides on the result. The lock covers both the
            // Directories and Files tables.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories, TableType.Files)))
            {
                var query = GetContext(dbOptions).Directories.Select(x => x.LocalPath).Where(x => x.StartsWith(path));
                return PathsHelper.PathContainsElement(path, query);
            }
        }

        /// <summary>
        /// Existence check by remote path through PathsHelper.Directory. Any stops at the first
        /// match.
        /// </summary>
        public bool FolderExistsInDatabase(IBardVisualRemotePath path, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                var db = GetContext(dbOptions);
                return db.Directories.Any(PathsHelper.Directory(path));
            }
        }

        public bool FolderExistsInDatabase(IBardLocalPath path, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                var db = GetContext(dbOptions);
                return db.Directories.Any(PathsHelper.Directory(path));
            }
        }

        /// <summary>
        /// The raw string must equal a stored LocalPath exactly; no path normalization is applied
        /// here.
        /// </summary>
        public bool FolderExistsInDatabase(string path, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                var db = GetContext(dbOptions);
                return db.Directories.Any(d => d.LocalPath == path);
            }
        }

        /// <summary>
        /// Because the filter is a Func rather than an expression, Where binds to Enumerable.Where.
        /// All directories, with their files and children, are loaded and then filtered in memory.
        /// The result is deferred, so callers must enumerate it while they still hold the lock.
        /// </summary>
        private IEnumerable<IbardDirectory> LoadFoldersRaw(Func<IbardDirectory, bool> expr, IDbAccessOptions dbOptions)
        {
            return GetContext(dbOptions).
                    Directories.
                    Include(d => d.Files).
                    Include(d => d.InverseParent).
                    Where(expr);
        }

    }
}
