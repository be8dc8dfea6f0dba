/*
 * Answers tree queries against the synchronization database: all files, all folders, all elements,
 * or only the modified elements lying under a given local path. Each public method takes a read
 * lock on the tables it touches before it queries. GetSubTree does the shared work. It selects
 * rows by path prefix, then keeps only those whose next path segment equals the last segment of
 * the requested path. For modified elements, the changed records are joined with their ancestor
 * chains and the root record, so a caller gets the directories needed to reach each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SynchDb.DomainReposities.Locking;
using NLog;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using SynchDb.Models;
using Helpers.Enums;
using CoreStructure.SystemManagers;
using Microsoft.EntityFrameworkCore;
using Unity;
using System.IO;
using BaseStructures;
using CoreStructure;

namespace SynchDb.DomainReposities.FileSystem
{
    public class FileStructureRepository : DomainRepositoryBase, IFileStructureRepository
    {
        /// <summary>
        /// Options provider registered under the name "OneContextNoTransaction"; only
        /// GetAllElementsBelow uses it, creating a fresh set of options for each of its parallel
        /// queries.
        /// </summary>
        private readonly IDbOptionsProvider _dbOptionsProviderOneContextNoTransaction;
        /// <summary>
        /// Used only to fetch the record for the requested path itself, which becomes the root of
        /// the modified-elements result.
        /// </summary>
        private readonly IFileStructureElementsRepository _elementsRepository;

        public FileStructureRepository(IDbAccessLockManager lockManager,
                                       ILogger logger,
                                       IContextFromOptionsRetriever contextRetriever,
                                       [Dependency("OneContextNoTransaction")] IDbOptionsProvider dbOptionsProviderOneContextNoTransaction,
                                       IFileStructureElementsRepository elementsRepository)
                                       : base(lockManager, logger, contextRetriever)
        {
            _dbOptionsProviderOneContextNoTransaction = dbOptionsProviderOneContextNoTransaction;
            _elementsRepository = elementsRepository;
        }
        #region Public Methods

        /// <summary>
        /// The lock covers both tables because files and directories are both queried. Passing null
        /// dbOptions leaves the choice of context to GetContext.
        /// </summary>
        public ICollection<ISynchronizedElement> GetModifiedElementsBelow(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                ISynchronizedElement root;

                var modifiedFiles = GetSubtreeModifiedFiles(localPath, dbOptions);
                var modifiedDirs = GetSubtreeModifiedDirs(localPath, dbOptions);
                // Aggregate result
                var result = new HashSet<ISynchronizedElement>();
                // The root is added even when it is not modified, and every later item is compared
                // against its path.
                _elementsRepository.TryGetElementDataByLocalPath(localPath, out root);
                result.Add(root);
                // Modified directories are handled first, then modified files, each with the same
                // steps. The HashSet removes duplicates when several changes share ancestors.
                foreach (var modifiedFile in modifiedDirs.Where(modifiedFile => modifiedFile.LocalPath != root.LocalPath.FullPath))
                {
                    result.Add(modifiedFile);
                    var first = modifiedFile.Parent;
                    // The ancestor walk is skipped when the parent is already present. That parent
                    // was either the root or was added earlier along with its own chain.
                    if (first != null && !result.Contains(first))
                    {
                        // The chain starts at the parent and runs up to a directory with no
                        // Parent, so it can include directories above localPath.
                        var ancestors = GetAncestorDirectoriesRecursively(first);
                        result.UnionWith(ancestors);
                    }
                }

                foreach (var modifiedFile in modifiedFiles.Where(modifiedFile => modifiedFile.LocalPath != root.LocalPath.FullPath))
                {
                    result.Add(modifiedFile);
                    var first = modifiedFile.Parent;
                    if (first != null && !result.Contains(first))
                    {
                        var ancestors = GetAncestorDirectoriesRecursively(first);
                        result.UnionWith(ancestors);
                    }
                }
                return result.ToList();
            }
        }

        public ICollection<ISynchronizedElement> GetAllElementsBelow(IBardLocalPath localPath)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                // Files and directories are loaded in parallel, each with its own newly created
                // options rather than a caller-supplied set. Blocking on WhenAll means both
                // results are complete before they are read.
                var filesTask = Task.Run(() => GetSubtreeFiles(localPath, _dbOptionsProviderOneContextNoTransaction.CreateOptions()));
                var dirsTask = Task.Run(() => GetSubtreeDirs(localPath, _dbOptionsProviderOneContextNoTransaction.CreateOptions()));
                Task.WhenAll(filesTask, dirsTask).ConfigureAwait(false).GetAwaiter().GetResult();

                // Aggregate result
                List<ISynchronizedElement> result = new List<ISynchronizedElement>();
                // Files come first in the list, then directories. No deduplication or ordering
                // within each group is applied.
                result.AddRange(filesTask.Result);
                result.AddRange(dirsTask.Result);
                return result;
            }
        }

        public ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            // Only the Directories table is locked, since this query reads directories alone.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Directories)))
            {
                return GetSubtreeDirs(localPath, dbOptions).Cast<ISynchronizedFolder>().ToList();
            }
        }

        public ICollection<ISynchronizedFile> GetAllFilesBelow(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            // Both tables are locked because file records are loaded together with their Parent
            // directory.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                return GetSubtreeFiles(localPath, dbOptions).Cast<ISynchronizedFile>().ToList();
            }
        }

        #endregion

        #region Private Methods

        private IEnumerable<IbardFile> GetSubtreeFiles(IBardLocalPath localPath, IDbAccessOptions dbOptions)
        {
            var context = GetContext(dbOptions);
            return GetSubTree<IbardFile>(localPath.FullPath, ElementType.File, PathTypeEnum.Local, context);
        }

        private IEnumerable<IbardDirectory> GetSubtreeDirs(IBardLocalPath localPath, IDbAccessOptions dbOptions)
        {
            var context = GetContext(dbOptions);
            return GetSubTree<IbardDirectory>(localPath.FullPath, ElementType.Directory, PathTypeEnum.Local, context);
        }

        /// <summary>
        /// Example with path "C:\Data\Docs": the split gives ["C:","Data","Docs"], searchDir
        /// becomes "C:\Data" and searchName becomes "Docs". The prefix query also returns
        /// "C:\Data\Docs2\x". After removing searchDir, that item splits to ["","Docs2","x"], and
        /// "Docs2" is not "Docs", so only real descendants and the element itself are kept.
        /// </summary>
        private IEnumerable<T> GetSubTree<T>(string path, ElementType elementType, PathTypeEnum pathTypeEnum, SynchEntitiesDbContext context) where T : IMutableSynchronizedElement
        {
            List<T> result = new List<T>();

            var splittedPath = path.Split(Path.DirectorySeparatorChar);//Для поиска вложенных директорий
            var searchDir = "";
            var searchName = "";

            for (int i = 0; i < splittedPath.Length; i++)
            {
                if (i == splittedPath.Length - 1)
                {
                    searchName = splittedPath[i];
                    break;
                }
                searchDir = Path.Combine(searchDir, splittedPath[i]);
                if (i == 0)
                {
                    // Path.Combine("", "C:") yields "C:" with no separator, so one is appended to
                    // make a drive root before later segments are combined.
                    searchDir = searchDir + Path.DirectorySeparatorChar;
                }
            }

            IQueryable<T> resultSet = null;
            if (elementType == ElementType.Directory)
            {
                if (pathTypeEnum == PathTypeEnum.Local)
                {
                    // StartsWith is a plain string prefix, so siblings whose names extend the
                    // requested name also match here; the loop below filters them out.
                    resultSet = context.Directories.Include(d => d.Files).Include(d => d.InverseParent).Where(x => x.LocalPath.StartsWith(path)) as IQueryable<T>;
                }
                if (pathTypeEnum == PathTypeEnum.Remote)
                {
                    resultSet = context.Directories.Include(d => d.Files).Include(d => d.InverseParent).Where(x => x.RemotePath.StartsWith(path)) as IQueryable<T>;
                }
            }

            if (elementType == ElementType.File)
            {
                if (pathTypeEnum == PathTypeEnum.Local)
                {
                    resultSet = context.Files.Include(f => f.Parent).Where(x => x.LocalPath.StartsWith(path)) as IQueryable<T>;
                }
                if (pathTypeEnum == PathTypeEnum.Remote)
                {
                    resultSet = context.Files.Include(f => f.Parent).Where(x => x.RemotePath.StartsWith(path)) as IQueryable<T>;
                }
            }

            // An empty query returns the empty list at once. Any() and the foreach each run the
            // query against the database.
            if (!resultSet.Any())
                return result;
            // searchName is overwritten inside the loop, so the originally requested last segment
            // is kept here to choose the branch for every item.
            var requestedName = searchName;
            foreach (var item in resultSet)
            {
                string subDirOrFile = "";
                string[] splittedItemPath;
                // For FTP and SMB paths, segments are compared by position in PathElements. The
                // item's element at the index of the requested path's last element must equal that
                // last element.
                if (item.LocalPath is FtpLocalPath || item.LocalPath is SmbLocalPath)
                {
                    var localPathWrapped = IBardLocalPath.Wrap(path, _logger);
                    splittedItemPath = new[] { item.LocalPath.PathElements[localPathWrapped.PathElements.Length - 1] };
                    searchName = IBardLocalPath.Wrap(path, _logger).PathElements.Last();
                }
                else
                {
                    if (!string.IsNullOrEmpty(requestedName))
                    {
                        if (pathTypeEnum == PathTypeEnum.Local)
                        {
                            subDirOrFile = item.LocalPath.FullPath.Remove(0, searchDir.Length);

                        }
                        if (pathTypeEnum == PathTypeEnum.Remote)
                        {
                            subDirOrFile = item.RemotePath.FullPath.Remove(0, searchDir.Length);
                        }
                    }
                    else
                    {
                        // An empty last segment means the path ended with a separator, for example
                        // "C:\". The first segment ("C:") then becomes the name, and full item
                        // paths are compared from their start.
                        searchName = splittedPath[0];

                        if (pathTypeEnum == PathTypeEnum.Local)
                        {
                            subDirOrFile = item.LocalPath.FullPath;
                        }
                        if (pathTypeEnum == PathTypeEnum.Remote)
                        {
                            subDirOrFile = item.RemotePath.FullPath;

                        }
                    }
                    splittedItemPath = subDirOrFile.Split(Path.DirectorySeparatorChar);
                }
                // A path that starts with a separator, after the prefix is removed, leaves an
                // empty first element. Index 1 then holds the segment to compare.
                if (String.IsNullOrWhiteSpace(splittedItemPath[0]))//Для localPaths строки с cls(\) или root(C:\) отдают [0] пустоту 
                {
                    if (splittedItemPath[1].Equals(searchName))
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    if (splittedItemPath[0].Equals(searchName))
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        private IEnumerable<IbardFile> GetSubtreeModifiedFiles(IBardLocalPath localPath, IDbAccessOptions dbOptions)
        {
            // Any nonzero LastTransferStatus counts as modified.
            return GetSubtreeFiles(localPath, dbOptions)?.Where(f=>f.LastTransferStatus!=0);
        }

        private IEnumerable<IbardDirectory> GetSubtreeModifiedDirs(IBardLocalPath localPath, IDbAccessOptions dbOptions)
        {
            return GetSubtreeDirs(localPath, dbOptions)?.Where(d => d.IsModified);
        }

        /// <summary>
        /// Returns the given directory first, then each parent in turn up to the one whose Parent
        /// is null. The recursion depth equals the number of levels climbed.
        /// </summary>
        private ICollection<IbardDirectory> GetAncestorDirectoriesRecursively(IbardDirectory dir)
        {
            var result = new List<IbardDirectory>() { dir };
            // Add parent
            if (dir.Parent != null)
            {
                result.AddRange(GetAncestorDirectoriesRecursively(dir.Parent));
            }
            return result;
        }
        #endregion
    }
}
