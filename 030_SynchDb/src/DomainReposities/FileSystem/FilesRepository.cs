/*
 * Stores and queries file rows of the synchronization database through an EF Core context obtained
 * from GetContext. Most options overloads wrap their work in a lock on the Files table from the
 * lock manager and save straight away. The context overloads of GetFile and AddFile take no lock
 * and do not save, which leaves the commit to the caller's unit of work. Lookups by typed path
 * match with the PathsHelper.File predicate and load the Parent directory along with each file.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using GarraNia.Paths;
using SynchDb.DomainReposities.Locking;
using SynchDb.Helpers;
using SynchDb.Models;
using Microsoft.EntityFrameworkCore;

namespace SynchDb.DomainReposities.FileSystem
{
    public class FilesRepository : DomainRepositoryBase, IFilesRepository
    {
        public FilesRepository(
            IDbAccessLockManager lockManager,
            ILogger logger,
            IContextFromOptionsRetriever contextRetriever) :
            base(lockManager, logger, contextRetriever) { }


        /// <summary>
        /// Copies the element's values into a new row through the context overload and then saves.
        /// The element passed in is not the object that gets tracked.
        /// </summary>
        public void AddFile(
            ISynchronizedFile elem,
            IbardDirectory parent,
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext context = GetContext(dbOptions);

                AddFile(
                    parent,
                    elem.LocalPath,
                    elem.RemotePath,
                    elem.ModificationDate,
                    elem.LastTransferStatus,
                    elem.Status,
                    elem.Revision,
                    elem.DatabaseId,
                    context);
                context.SaveChanges();
            }
        }
        
        // Only for use in DbContext usage, without autosave
        public void AddFile(
            IbardDirectory parent,
            IBardLocalPath localPath,
            IBardVisualRemotePath remotePath,
            DateTime modificationDate,
            LastTransferStatus lastTransferStatus,
            SynchronizationStatus status,
            long revision,
            long? databaseId,
            SynchEntitiesDbContext context)
        {
            // The new entity is filled through the IMutableSynchronizedElement interface and cast
            // back to IbardFile to add it to the Files set. The row stays staged until the caller
            // saves.
            IMutableSynchronizedElement file = new IbardFile();
            file.LocalPath = localPath;
            file.RemotePath = remotePath;
            file.ModificationDate = modificationDate;
            file.LastTransferStatus = lastTransferStatus;
            file.Status = status;
            file.Revision = revision;
            file.Parent = parent;
            file.DatabaseId = databaseId;
            context.Files.Add((IbardFile)file);
        }

        public IbardFile? GetFile(
            IBardPath path,
            SynchEntitiesDbContext dbContext,
            bool doLock = false)
        {
            // Include loads the Parent directory together with the file, so its fields can be read
            // from the returned entity. Null means no file matched the path predicate.
            IbardFile? file;
                if (doLock) 
                {
                    file = dbContext
                        .Files
                        .Include(x => x.Parent)
                        .FirstOrDefault(PathsHelper.File(path));
                }
                else
                {
                    file = dbContext
                        .Files
                        .Include(x => x.Parent)
                        .FirstOrDefault(PathsHelper.File(path));
                }

            return file;
        }

        public IbardFile? GetFile(
            IBardPath path,
            IDbAccessOptions? dbOptions = null,
            bool doLock = false)
        {
            // The read lock on Files covers only the lookup. The returned entity stays tracked by
            // the context after the lock is released.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                return GetFile(path, dbContext, doLock);
            }
        }

        public bool PathContainsFile(string path, IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                // The StartsWith filter narrows the candidate paths in the query, and
                // PathsHelper.PathContainsElement makes the final decision from those paths.
                IQueryable<string> allPathsInDirectory = GetContext(dbOptions)
                    .Files
                    .Select(x => x.LocalPath)
                    .Where(x => x.StartsWith(path));
                return PathsHelper.PathContainsElement(path, allPathsInDirectory);
            }
        }

        public ISynchronizedFile GetFileDataByLocalPath(IBardLocalPath pathToElement, IDbAccessOptions? dbOptions = null)
        {
            // Uses the context overload, so no lock is taken. A missing file raises the not-found
            // error for the Files table.
            var file = GetFile(pathToElement, GetContext(dbOptions));
            PathsHelper.ThrowNotFoundForPathIfIsNull(file, ElementNotFoundException.DBTable.Files, pathToElement);

            return file;
        }
        public ICollection<ISynchronizedFile> GetAllFilesDataByLocalPath(IBardLocalPath pathToParentDirectory, IDbAccessOptions? dbOptions = null) 
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                // ToList runs inside the read lock, so the deferred sequence from LoadFilesRaw is
                // fully read before the lock is released.
                return LoadFilesRaw(f => f.Parent != null && f.Parent.LocalPath == pathToParentDirectory.FullPath, dbOptions).ToList<ISynchronizedFile>();
            }
        }

        public long? GetRemoteParentIdByLocalPath(IBardLocalPath path, IDbAccessOptions? context = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(context);
                IbardFile? file = dbContext
                    .Files
                    .Include(f => f.Parent)
                    .FirstOrDefault(x => x.LocalPath == path.FullPath);
                
                // Finds the file by exact LocalPath string and returns its parent's DatabaseId. If
                // either the file or its parent is missing, this dereference throws
                // NullReferenceException.
                return file!.Parent.DatabaseId;
            }
        }


        public void UpdateHashsum(
            IBardPath path,
            string? hashsum,
            IDbAccessOptions? dbOptions = null)
        {

            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                IbardFile? file = GetFile(path, dbContext);
                // A path with no file row is ignored and nothing is saved.
                if (file == null) return;
                file.HashSum = hashsum;
                
                dbContext.SaveChanges();
            }
        }
        public void UpdateEncryptionNonce(
            IBardPath path, 
            byte[]? nonce, 
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                var file = GetFile(path, dbContext);
                if (file == null) return;
                // Passing null clears the stored nonce.
                file.Nonce = nonce;

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// This overload takes no lock and saves at once. DeleteElement uses it for paths that are
        /// not directories.
        /// </summary>
        public void RemoveFile(IBardPath path, SynchEntitiesDbContext dbContext)
        {
            IbardFile? file = GetFile(path, dbContext);
            dbContext.Files.Remove(file!);
            dbContext.SaveChanges();
        }

        public void RemoveFile(IBardPath path, IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                IbardFile? file = GetFile(path, dbContext);
                // A path with no file row returns without saving.
                if (file == null) return;

                dbContext.Files.Remove(file);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The three overloads differ only in the predicate. Typed paths go through
        /// PathsHelper.File, while the string overload compares LocalPath exactly, which is what
        /// ElementIsPartOfBackup's trimmed prefixes use.
        /// </summary>
        public bool FileExistsInDatabase(IBardVisualRemotePath path, IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                return dbContext.Files.Any(PathsHelper.File(path));
            }
        }

        public bool FileExistsInDatabase(IBardLocalPath path, IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                return dbContext.Files.Any(PathsHelper.File(path));
            }
        }

        public bool FileExistsInDatabase(string path, IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                return dbContext.Files.Any(x => x.LocalPath == path);
            }
        }

        /// <summary>
        /// The predicate is a Func rather than an expression, so Where runs in memory over every
        /// file row loaded with its parent. The sequence is deferred and nothing is read until the
        /// caller enumerates it.
        /// </summary>
        private IEnumerable<IbardFile> LoadFilesRaw(Func<IbardFile, bool> predicate, IDbAccessOptions? dbOptions)
        {
            return GetContext(dbOptions)
                .Files
                .Include(f => f.Parent)
                .Where(predicate);
        }
    }
}
