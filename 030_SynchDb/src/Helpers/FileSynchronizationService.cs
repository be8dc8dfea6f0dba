/*
 * Records which local files and directories are under synchronization. It adds roots, adds
 * non-root elements beneath an existing root, removes elements and finds the root node that
 * encloses a path. Write operations take write locks on the tables they touch and get a context
 * from the options. They then pass that context to the folder, file-structure and root-node
 * repositories and finish with SaveChanges. Root lookups start from a file or directory, climb
 * directory parents to the topmost directory, and look up the root node registered at that
 * directory's local path.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.RemoteCommunication;
using Helpers;
using GarraNia.Paths;
using Microsoft.EntityFrameworkCore;
using NLog;
using SynchDb.DomainReposities;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.FileSystem;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SynchDb.Helpers
{
    public class FileSynchronizationService : DomainRepositoryBase, IFileSynchronizationService
    {
        private readonly IRootNodesRepository _rootNodesRepository;
        private readonly IFoldersRepository _foldersRepository;
        private readonly IFilesRepository _filesRepository;
        private readonly IFileStructureElementsRepository _fileStructureRepository;
        private readonly string _userSid;

        public FileSynchronizationService(IDbAccessLockManager lockManager,
            ILogger logger,
            IContextFromOptionsRetriever contextRetriever,
            ILoggedUserContext userContext,            
            IRootNodesRepository rootNodesRepository,
            IFoldersRepository foldersRepository,
            IFilesRepository filesRepository, 
            IFileStructureElementsRepository fileStructureRepository
            ) 
            : base(lockManager, logger, contextRetriever)
        {
            // The user SID is read once at construction, and every root added by this instance is
            // stored with it.
            _userSid = userContext.UserSid;
            _rootNodesRepository = rootNodesRepository;
            _foldersRepository = foldersRepository;
            _filesRepository = filesRepository;
            _fileStructureRepository = fileStructureRepository;
        }

        #region Querys        

        public ISynchronizationRoot FindParentRootNodeByLocalPath(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            return FindAncestorRootNode(localPath, dbOptions);
        }

        public ISynchronizationRoot FindParentRootNodeByRemotePath(IBardVisualRemotePath remotePath, IDbAccessOptions dbOptions = null)
        {
            return FindAncestorRootNode(remotePath, dbOptions);
        }

        #endregion

        #region Update operations        

        public void AddToSynchronizationAsRoot(IBardLocalPath path, IBardVisualRemotePath remotePath, LocalElementStatus localStatus, RemoteFileDescription remoteFileDescription, bool forceVSS, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, long? scheduleId, int? credentialsId, bool twoWaySync, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParameters, IDbAccessOptions dbOptions = null)
        {                        
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories, TableType.RootNodes)))
            {
                SynchEntitiesDbContext dbContext = GetContext(dbOptions);

                // These are the paths of the nearest root enclosing path, or null when no root
                // encloses it.
                var paths = Paths.GetNearestRootNodePaths(_rootNodesRepository.GetRootNodes(dbOptions), path);

                var currentElementPaths = new Paths(path, remotePath);

                // A path inside an existing root has to go through AddToSynchronizationAsNonRoot,
                // so a nested root is refused here.
                if (paths != null && currentElementPaths.IsValidChildOf(paths))
                    throw new InvalidOperationException("Root synchronization addition expected, non-root required found");

                // The element row is added with no parent, then the root record is added. Both are
                // pending in the same context and are written by the one SaveChanges call below.
                _fileStructureRepository.AddElement(path, remotePath, localStatus, null, modificationTime, databaseId, transferStatus, dbContext);

                _rootNodesRepository.AddRoot(path, remotePath, remoteFileDescription, forceVSS, databaseId, scheduleId, credentialsId, twoWaySync, _userSid, filterId, multiFileTaskId, extraParameters, dbContext);

                dbContext.SaveChanges();
            }
        }               

        public void AddToSynchronizationAsNonRoot(ICollection<NonRootElement> elements, ICollection<ISynchronizedElement> directoriesInDatabase, IDbAccessOptions dbOptions = null)
        {                        
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories)))
            {
                var dbContext = GetContext(dbOptions);

                var files = new List<IMutableSynchronizedElement>();
                var directories = new List<IMutableSynchronizedElement>();
                Dictionary<string, IbardDirectory> parentDictionary = new Dictionary<string, IbardDirectory>();

                // Directories get key prefix 0 and files get prefix 1, so directories sort before
                // files. Within a group, a parent path is a prefix of its children's paths and so
                // sorts before them. Each new directory is therefore cached before any element
                // that names it as parent.
                List<NonRootElement> elementsList = elements.OrderBy((NonRootElement el) =>
                {
                    int status = -1;
                    switch (el.LocalElementStatus)
                    {
                        case LocalElementStatus.LocalDirectory:
                            status = 0;
                            break;
                        case LocalElementStatus.LocalFile:
                            status = 1;
                            break;
                    }

                    return $"{status}_{el.LocalPath.FullPath}";
                }).ToList();

                foreach (var el in elementsList)
                {
                    var parentPath = el.LocalPath.GetParent().FullPath;
                    if (!parentDictionary.ContainsKey(parentPath)) //loading directories to cache to faster get references
                    {
                        try
                        {
                            // Single throws when the parent directory has no row or more than one.
                            // The error is logged and rethrown, so SaveChanges is never reached
                            // and nothing from the batch is saved.
                            parentDictionary.Add(parentPath, dbContext.Directories.Single(x => x.LocalPath == parentPath));
                        }
                        catch (Exception)
                        {
                            _logger.Error("{message} {localPath} {parentPath} {lastTransferStatus} {modificationDate}", "Error while adding to directories cache", el.LocalPath?.FullPath, parentPath, el.LastTransferStatus, el.ModificationDate);
                            throw;
                        }
                    }

                    var parent = parentDictionary[parentPath];

                    if (parent == null)
                    {
                        _logger.Warn("{message} {localPath} ", "Could not get parent directory", el.LocalPath);
                    }

                    // An element whose status is neither LocalFile nor LocalDirectory is skipped
                    // after its parent has been looked up.
                    if (el.LocalElementStatus == LocalElementStatus.LocalFile)
                    {
                        var newFile = new IbardFile();
                        // UpdateElement sets Parent to null, so the real parent has to be assigned
                        // after this call.
                        UpdateElement(newFile, null, el.LocalPath, el.RemotePath, el.ModificationDate, el.LastTransferStatus,
                            SynchronizationStatus.Synchronized, 0, null);
                        files.Add(newFile);
                        newFile.Parent = parent;
                        dbContext.Files.Add(newFile);
                    }
                    else if (el.LocalElementStatus == LocalElementStatus.LocalDirectory)
                    {
                        var newDir = new IbardDirectory();
                        UpdateElement(newDir, null, el.LocalPath, el.RemotePath, el.ModificationDate, el.LastTransferStatus,
                            SynchronizationStatus.Synchronized, 0, null);
                        directories.Add(newDir);
                        newDir.Parent = parent;
                        // Caching the new directory lets its children later in the batch find it
                        // without a query. A directory path that appears twice in the batch makes
                        // Dictionary.Add throw.
                        parentDictionary.Add(newDir.LocalPath, newDir);
                        dbContext.Directories.Add(newDir);
                    }
                }
                dbContext.SaveChanges();
            }
        }

        public void AddToSynchronizationAsNonRoot(IBardLocalPath path, LocalElementStatus localStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Files, TableType.Directories, TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Like the other calls here, dbOptions is passed to GetRootNodes. If no root
                // encloses the path, paths is null and the next line throws.
                var paths = Paths.GetNearestRootNodePaths(_rootNodesRepository.GetRootNodes(dbOptions), path);

                // FoldersBetween gives the folders from the root's local path down to path.
                // AddFolders creates them under the root's folder row and returns the deepest one,
                // which becomes the element's parent.
                var foldersPaths = Paths.FoldersBetween(paths.LocalPath, path);
                var rootElementData = _foldersRepository.GetFolder(paths.LocalPath, dbContext);
                var parentDirectoryData = _foldersRepository.AddFolders(rootElementData, foldersPaths, dbContext);
                // The folders are written by their own SaveChanges call before the element is
                // added.
                dbContext.SaveChanges();
                

                // The element is stored with a default-constructed remote path.
                _fileStructureRepository.AddElement(path, new IBardVisualRemotePath(), localStatus, parentDirectoryData, modificationTime, databaseId, transferStatus, dbContext);
                dbContext.SaveChanges();
            }
        }

        public void RemoveFromSynchronization(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            // The element and the root are read through dbOptions before the write lock is taken.
            // rootElement is null when the repository finds no root node for this path.
            var fileData = _fileStructureRepository.GetElementDataByLocalPath(localPath, dbOptions);

            var rootElement = _rootNodesRepository.GetRootNodeByLocalPath(localPath, dbOptions);

            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes, TableType.Files, TableType.Directories)))
            {
                var dbContext = GetContext(dbOptions);
                 
                RemoveFromSynchronization(fileData, rootElement, dbOptions);
            }
        }
        #endregion

        /// <summary>
        /// Overwrites every field it sets, including Parent, with the given values, so a caller
        /// that needs a parent sets it after this call.
        /// </summary>
        private void UpdateElement(IMutableSynchronizedElement elem, IbardDirectory parent, IBardLocalPath localPath, IBardVisualRemotePath remotePath, DateTime modificationDate, LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision, long? databaseId, IDbAccessOptions dbOptions = null)
        {
            elem.LocalPath = localPath;
            elem.RemotePath = remotePath;
            elem.ModificationDate = modificationDate;
            elem.LastTransferStatus = lastTransferStatus;
            elem.Status = status;
            elem.Revision = revision;
            elem.Parent = parent;
            elem.DatabaseId = databaseId;
        }

        private void RemoveFromSynchronization(IMutableSynchronizedElement element, ISynchronizationRoot rootElement, IDbAccessOptions dbOptions)
        {
            // The parent is read before the element is deleted because it is where the clearing of
            // empty ignored ancestors starts.
            var parentDirectory = element.Parent;
            // The status is set to Ignored before deletion. This matters when the same object is
            // added again below, since it is then stored as ignored.
            element.Status = SynchronizationStatus.Ignored;
            _fileStructureRepository.DeleteElement(element.LocalPath, dbOptions);

            // This returns how many ignored ancestor directories were removed because they were
            // left with no children.
            int deletedIgnoredParentsCount = _foldersRepository.ClearIgnoredParentsWithNoChild(parentDirectory, dbOptions);

            if (rootElement == null)
            {                
                // For example, if the removed file was the only child of an ignored folder, that
                // folder is cleared, the count is 1 and the file is not re-added. If the count is
                // 0, the file is stored again under its parent as ignored.
                if (deletedIgnoredParentsCount == 0)
                    _fileStructureRepository.AddElement(element, parentDirectory, dbOptions);
            }
            else
            {
                // Only a RootNode can be deleted by id here. Any other ISynchronizationRoot is
                // logged, and its root record stays.
                if (rootElement is RootNode rootNode)
                {
                    _rootNodesRepository.DeleteRootNode(rootNode.Id, dbOptions);
                }
                else
                {
                    _logger.Warn("{message} {rootElementIdSchedule} {rootElementRemoteId}", "Could not cast root element", rootElement.IdSchedule, rootElement.RemoteId);
                }                
            }
        }

        private ISynchronizationRoot FindAncestorRootNodeDirectory(IBardPath path, IDbAccessOptions dbOptions)
        {
            var parentDirectory = _foldersRepository.GetFolderWithoutFiles(path, dbOptions);
            // This throws ElementNotFoundException for the Directories table when the folder has
            // no row.
            PathsHelper.ThrowNotFoundForPathIfIsNull(parentDirectory, ElementNotFoundException.DBTable.Directories, path);

            // The folder is read without its parent, so each parent is read by its id.
            var context = GetContext(dbOptions);
            while(parentDirectory.ParentId != null)
            {
                // The loaded Parent is used when it is present, otherwise the parent is fetched by
                // id. The loop ends at the directory with no ParentId, the topmost one.
                parentDirectory = parentDirectory.Parent ?? context.Directories.Find(parentDirectory.ParentId);
            }

            // The root node is looked up by the topmost directory's local path, even when the
            // search started from a remote path.
            return GetRootNodeWithExceptionThrowing(((ISynchronizedElement)parentDirectory).LocalPath, dbOptions);
        }

        /// <summary>
        /// Like GetRootNodeByLocalPath, but it throws ElementNotFoundException for the RootNodes
        /// table instead of returning null.
        /// </summary>
        public ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            ISynchronizationRoot parentRootNode = _rootNodesRepository.GetRootNodeByLocalPath(localPath, dbOptions);

            if (parentRootNode == null)
                throw new ElementNotFoundException(ElementNotFoundException.DBTable.RootNodes, localPath.FullPath, $"There is no element in database under path: {localPath}");

            return parentRootNode;
        }

        /// <summary>
        /// This accepts a local or a remote path. It first tries to match a file. When no file
        /// matches, the path is treated as a directory.
        /// </summary>
        private ISynchronizationRoot FindAncestorRootNode(IBardPath path, IDbAccessOptions dbOptions)
        {
            var fileElement = _filesRepository.GetFile(path, dbOptions);

            if (fileElement != null)
            {
                // A file with no parent is itself a root, so its own local path is looked up.
                // Otherwise the climb starts from the file's parent directory.
                if (fileElement.Parent == null)
                    return GetRootNodeWithExceptionThrowing(((ISynchronizedElement)fileElement).LocalPath, dbOptions);
                else
                    return FindAncestorRootNodeDirectory(((ISynchronizedElement)fileElement.Parent).LocalPath, dbOptions);
            }
            else
            {
                return FindAncestorRootNodeDirectory(path, dbOptions);
            }
        }
    }
}
