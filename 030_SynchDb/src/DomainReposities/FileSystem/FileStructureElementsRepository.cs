/*
 * Presents files and directories of the synchronization database as a single kind of element by
 * passing work to the files and folders repositories. Lookups try the files table first and fall
 * back to the folders table, so a path found in both resolves to the file. Most updates take a
 * write lock over both tables, find the element through the context from GetContext, change its
 * tracked properties, and call SaveChanges once. Deleting a directory first clears its contents
 * level by level and then removes the directory row.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.SystemManagers;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarraNia.Paths;
using SynchDb.DomainReposities.Locking;
using SynchDb.Helpers;
using SynchDb.Models;

namespace SynchDb.DomainReposities.FileSystem
{
    /// <summary>
    /// Shares the lock manager, logger and context retriever from DomainRepositoryBase with the two
    /// repositories it wraps. Most reads go through those repositories; the list update and the
    /// recursive delete query the context's entity sets directly.
    /// </summary>
    public class FileStructureElementsRepository : DomainRepositoryBase, IFileStructureElementsRepository
    {
        private readonly IFilesRepository _filesRepository;
        private readonly IFoldersRepository _foldersRepository;
        
        
        public FileStructureElementsRepository(
            IDbAccessLockManager lockManager,
            ILogger logger,
            IContextFromOptionsRetriever contextRetriever,
            IFilesRepository filesRepository,
            IFoldersRepository foldersRepository) :
            base(lockManager, logger, contextRetriever)
        {
            _filesRepository = filesRepository;
            _foldersRepository = foldersRepository;
        }

        public void AddElement(
            IMutableSynchronizedElement elem,
            IbardDirectory parent,
            IDbAccessOptions? dbOptions = null)
        {
            // Anything that is not a mutable file is cast to a folder, so an element of any other
            // kind throws InvalidCastException here.
            if (elem is IMutableSynchronizedFile file)
                _filesRepository.AddFile(file, parent, dbOptions);
            else
                _foldersRepository.AddFolder((IMutableSynchronizedFolder)elem, parent, dbOptions);
        }

        public void AddElement(
            IBardLocalPath localPath,
            IBardVisualRemotePath remotePath,
            LocalElementStatus localStatus,
            IbardDirectory parent,
            DateTime modificationTime,
            long? databaseId,
            LastTransferStatus transferStatus,
            SynchEntitiesDbContext context)
        {
            // Only the local status picks the table. The row is always staged as Synchronized with
            // revision 0, and any status other than file or directory throws before anything is
            // saved.
            if (localStatus == LocalElementStatus.LocalFile)
                _filesRepository.AddFile(parent, localPath, remotePath, modificationTime, transferStatus, SynchronizationStatus.Synchronized, 0, databaseId, context);
            else if (localStatus == LocalElementStatus.LocalDirectory)
                _foldersRepository.AddFolder(parent, localPath, remotePath, modificationTime, transferStatus, SynchronizationStatus.Synchronized, 0, databaseId, context);
            else
                throw new System.IO.IOException("Could not find element under path " + localPath);
            
            // The context overloads of AddFile and AddFolder only stage the row, so this
            // SaveChanges on the caller's context is what commits it.
            context.SaveChanges();
        }

        public IMutableSynchronizedElement? GetElement(
            IBardPath path,
            SynchEntitiesDbContext dbContext)
        {
            // The folder query runs only when no file matches the path.
            IMutableSynchronizedElement?
                elem = _filesRepository.GetFile(path, dbContext);
            if (elem != null)
                return elem;
            return _foldersRepository.GetFolder(path, dbContext);
        }
        public IMutableSynchronizedElement? GetElement(
            IBardPath path, 
            IDbAccessOptions dbOptions)
        {
            // Each repository call here takes its own read lock on its table, one after the other,
            // not a single lock over both tables.
            IMutableSynchronizedElement? elem = _filesRepository.GetFile(path, dbOptions);
            if (elem != null) 
                return elem;
            else
                return _foldersRepository.GetFolder(path, dbOptions);
        }
        public bool TryGetElementDataByLocalPath(
            IBardLocalPath localPath, 
            out ISynchronizedElement? element, 
            IDbAccessOptions? dbOptions = null)
        {
            // Local and remote paths both go through the options overload of GetElement. The
            // result is true when either table matched.
            element = GetElement(localPath, dbOptions);

            return element != null;
        }

        public bool TryGetElementDataByRemotePath(
            IBardVisualRemotePath remotePath,
            out ISynchronizedElement? element,
            IDbAccessOptions? dbOptions = null)
        {
            element = GetElement(remotePath, dbOptions);

            return element != null;
        }

        public long? GetElementIdByLocalPath(
            IBardLocalPath localPath, 
            IDbAccessOptions? dbOptions = null)
        {
            // Returns null both when no row matches and when the matched element has no
            // DatabaseId, so a caller cannot tell these two cases apart.
            return GetElement(localPath, dbOptions) is { } element 
                ? element.DatabaseId 
                : null;
        }

        public IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath, IDbAccessOptions? dbOptions = null)
        {
            var element = GetElement(localPath, dbOptions);
            // The helper throws when nothing matched and tags the error with the combined
            // files-and-directories table. The null-forgiving return depends on that throw.
            PathsHelper.ThrowNotFoundForPathIfIsNull(element, ElementNotFoundException.DBTable.FilesAndDirectories, localPath);

            return element!;
        }

        public IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath, SynchEntitiesDbContext dbContext)
        {
            var element = GetElement(localPath, dbContext);
            PathsHelper.ThrowNotFoundForPathIfIsNull(element, ElementNotFoundException.DBTable.FilesAndDirectories, localPath);

            return element!;
        }
        public IMutableSynchronizedElement GetElementDataByRemotePath(IBardVisualRemotePath remotePath, IDbAccessOptions? dbOptions = null)
        {
            // This resolves the context first and calls the context overload, so unlike the
            // local-path version no repository read lock is taken.
            var element = GetElement(remotePath, GetContext(dbOptions));
            PathsHelper.ThrowNotFoundForPathIfIsNull(element, ElementNotFoundException.DBTable.FilesAndDirectories, remotePath);

            return element!;
        }
        public ISynchronizedFile GetFileDataByRemotePath(IBardVisualRemotePath remotePath, IDbAccessOptions? dbOptions = null)
        {
            var file = _filesRepository.GetFile(remotePath, GetContext(dbOptions));
            // Searches only the files table, so a directory at this remote path still raises the
            // not-found error, tagged with Files.
            PathsHelper.ThrowNotFoundForPathIfIsNull(file, ElementNotFoundException.DBTable.Files, remotePath);

            return file!;
        }
        
        public void UpdateTransferStatus_BatchUpdate(
            IList<UpdateTransferStatusData> updateStatusesInformation, 
            IDbAccessOptions options)
        {
            // The write lock over both tables covers the whole batch. Every entry is read and
            // changed against one context and committed by the single SaveChanges at the end.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(options);
                foreach (var updateStatusInformation in updateStatusesInformation)
                {
                    // An entry whose local path has no row throws here. Edits made for earlier
                    // entries are then left unsaved, because this method's SaveChanges never runs.
                    IMutableSynchronizedElement element = GetElementDataByLocalPath(updateStatusInformation.LocalPath, dbContext);
                    element.LastTransferStatus = updateStatusInformation.TransferStatus;
                    element.ModificationDate = updateStatusInformation.LastModificationTime;

                    if (updateStatusInformation.DoUpdateHashSum)
                    {
                        // Only files carry a hash sum. For a directory this second lookup returns
                        // null and the flag has no effect.
                        IbardFile? file = _filesRepository.GetFile (updateStatusInformation.LocalPath, dbContext);
                        if (file != null)
                        {
                            file.HashSum = updateStatusInformation.HashSum;
                        }
                    }

                    // A null DatabaseId in the entry keeps the stored id instead of clearing it.
                    if (updateStatusInformation.DatabaseId.HasValue)
                    {
                        element.DatabaseId = updateStatusInformation.DatabaseId.Value;
                    }
                }
                dbContext.SaveChanges();
            }
        }

        public void UpdateTransferStatusByLocalPath(
            IBardLocalPath localPath,
            LastTransferStatus transferStatus, 
            IDbAccessOptions? dbOptions = null)
        {
            using(_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                // Throws the not-found error when the path has no row, before any change is made.
                var element = GetElementDataByLocalPath(localPath, dbContext);
                element.LastTransferStatus = transferStatus;

                dbContext.SaveChanges();
            }
        }
        // update in position(localPath)
        public void UpdateTransferStatusByLocalPath(
            List<NonRootElement> elementsToUpdate,
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                // Compares the stored LocalPath string with the element's full path, checking
                // files first and then directories.
                elementsToUpdate.ForEach(element =>
                {
                    var file = dbContext.Files.FirstOrDefault(x => x.LocalPath == element.LocalPath.FullPath);
                    if (file != null)
                    {
                        // The column holds the enum as a long, hence the cast.
                        file.LastTransferStatus = (long)element.LastTransferStatus;
                    } else
                    {
                        var dir = dbContext.Directories.FirstOrDefault(x => x.LocalPath == element.LocalPath.FullPath);
                        if (dir != null)
                        {
                            dir.LastTransferStatus = (long)element.LastTransferStatus;
                        }
                        else
                        {
                            // When neither table has the path, the details are logged and a plain
                            // exception is thrown. This stops the rest of the list, and this
                            // method's SaveChanges is skipped.
                            _logger.Error("{message}{localPath}{lastTransferStatus}{modificationDate}",
                                "Element not found", element.LocalPath?.FullPath, element.LastTransferStatus, element.ModificationDate);
                            throw new Exception();
                        }
                    }
                        
                });

                dbContext.SaveChanges();
            }
        }

        public void UpdateRevision(
            IBardPath path,
            long revision,
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                var element = GetElement(path, dbContext);
                // A path with no matching element is ignored and nothing is saved.
                if (element == null) return;
                element.Revision = revision;

                dbContext.SaveChanges();
            }
        }

        public void UpdateModificationDateByLocalPath(
            IBardLocalPath localPath,
            DateTime date,
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                
                var element = GetElementDataByLocalPath(localPath, dbContext);
                element.ModificationDate = date;
                
                dbContext.SaveChanges();
            }
        }

        public void UpdateDatabaseId(
            IBardLocalPath localPath,
            long? dbId,
            IDbAccessOptions? dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                var element = GetElement(localPath, dbContext);
                if (element == null)
                {
                    // A missing element throws ElementNotFoundException tagged with the Files
                    // table. Passing a null dbId clears the stored id.
                    throw new ElementNotFoundException(
                        ElementNotFoundException.DBTable.Files,
                        localPath?.FullPath);
                }

                element.DatabaseId = dbId;

                dbContext.SaveChanges();
            }
        }


        public void TurnOnSynchronizationOnIgnoredElement(
            IBardLocalPath path,
            LastTransferStatus transferStatus,
            DateTime modificationTime,
            IDbAccessOptions? dbOptions = null) 
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                var element = GetElement(path, dbContext);
                // Only an element whose status is Ignored may be switched. Any other status raises
                // WrongStatusException carrying the current status.
                if (element.Status != SynchronizationStatus.Ignored)
                {
                    throw new WrongStatusException(element.Status, "Element is already synchronized!");
                }
                element.Status = SynchronizationStatus.Synchronized;
                element.ModificationDate = modificationTime;
                element.LastTransferStatus = transferStatus;
                dbContext.SaveChanges();
            }
        }

        public void DeleteElement(IBardPath path, IDbAccessOptions? dbOptions = null)
        {
            // Any exception during the delete is logged and not rethrown, so callers get no signal
            // that the delete failed.
            try
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);
                // The folder lookup decides the branch. If no directory has this path, the path is
                // treated as a file.
                IbardDirectory? directory = _foldersRepository.GetFolder(path, dbContext);
                
                if (directory != null)
                {
                    // Contents are removed before the directory row. The recursive helper takes
                    // and releases its own locks for each level, so this lock is held only for the
                    // final removal.
                    RemoveFilesAndFoldersRecursively(directory.Id, dbContext);
                    using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
                    {
                        _foldersRepository.RemoveDirectory(directory, dbContext);
                    }
                }
                else
                {
                    // Uses the context overload of RemoveFile, which takes no lock and saves
                    // straight away.
                    _filesRepository.RemoveFile(path, dbContext);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{massage}{exception}", "Error while deleting element inner", ex);
            }
        }

        public bool DirectoryIsPartOfBackup(string path, IDbAccessOptions? dbOptions = null)
        {
            return ElementIsPartOfBackup(path, ElementType.Directory, dbOptions);
        }

        public bool IsSynchronized(IBardLocalPath localPath, IDbAccessOptions? dbOptions = null)
        {
            // A path with no element counts as not synchronized, and so does an Ignored element.
            var element = GetElement(localPath, dbOptions);
            return element != null && element.Status == SynchronizationStatus.Synchronized;
        }

        /// <summary>
        /// Walks up from the full path. It tests the current prefix against the table chosen by
        /// elementType, then trims one trailing segment, and returns true on the first match.
        /// Example for "abc\de" with a backslash separator: "abc\de" is checked; segment "de" gives
        /// a count of 3 from index 3, leaving "abc"; "abc" is checked; for segment "abc" the count
        /// 4 exceeds the length 3, so it returns false. Empty segments leave the prefix unchanged.
        /// </summary>
        private bool ElementIsPartOfBackup(string path, ElementType elementType, IDbAccessOptions? dbOptions)
        {
            // Leave only parent directories
            string[] directories = path.Split(Path.DirectorySeparatorChar);
            string directorySeparatorString = Path.DirectorySeparatorChar.ToString();
            int lengthOfDirectorySeparator = directorySeparatorString.Length;

            var originalPath = new System.Text.StringBuilder(path);

            foreach (string dir in Enumerable.Reverse(directories))
            {
                if (elementType == ElementType.Directory && _foldersRepository.FolderExistsInDatabase(originalPath.ToString(), dbOptions))
                {
                    return true;
                }

                if (elementType == ElementType.File && _filesRepository.FileExistsInDatabase(originalPath.ToString(), dbOptions))
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(dir))
                {
                    int removeFrom = dir.Length + lengthOfDirectorySeparator;
                    int removeSize = originalPath.Length - removeFrom;
                    if (removeFrom > originalPath.Length)
                    {
                        return false;
                    }
                    originalPath.Remove(removeSize, removeFrom);
                }
            }

            return false;
        }

        /// <summary>
        /// Files of each level are removed and saved under a write lock, and the subdirectories are
        /// then recursed depth-first and removed. The directory query is enumerated only after the
        /// lock is released.
        /// </summary>
        private void RemoveFilesAndFoldersRecursively(long parentId, SynchEntitiesDbContext dbContext)
        {
            IQueryable<IbardDirectory> directories;
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                var files = dbContext.Files.Where(x => x.ParentId == parentId);
                directories = dbContext.Directories.Where(x => x.ParentId == parentId);

                foreach (var file in files)
                {
                    dbContext.Files.Remove(file);
                }

                dbContext.SaveChanges();
            }
            // ToList takes a snapshot of the child directories, so removing them inside the loop
            // does not change the sequence being iterated.
            foreach (var dir in directories.ToList())
            {
                // Recursing before Remove deletes the deepest levels first. Each directory row is
                // removed only after its own files and subdirectories have been removed and saved.
                RemoveFilesAndFoldersRecursively(dir.Id, dbContext);
                using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
                {
                    dbContext.Directories.Remove(dir);
                    dbContext.SaveChanges();
                }
            }
        }
    }
}
