/*
 * Reads and writes the local synchronization database through one Entity Framework Core context.
 * The database holds root nodes and their file and folder trees, filters, schedules with their
 * triggers, database backup tasks and their occurrences, USN journal positions, credentials,
 * snapshots, working copies and multi-database tasks. Every public method locks one shared object.
 * Methods that return entities return them tracked by the context, so any edit a caller makes to
 * them is written by the next Save. Paths are stored as full-path strings and matched either
 * exactly or by prefix. Save both commits pending changes and rebuilds the in-memory USN journal
 * cache, so each write ends with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.RemoteCommunication;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Exceptions;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using Microsoft.EntityFrameworkCore;
using NLog;
using Schedules;
using Schedules.Converters.JsonConverters;
using Schedules.Schedules;
using Schedule = CoreStructure.TaskScheduler.Schedule;
using Schedules.TimeSettings;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using SynchDb.MultiDatabaseBackup.Impl;
using SynchDb.NewSchedulesRepositories;
using Newtonsoft.Json;

namespace SynchDb
{
    /// <summary>
    /// Works with connection to the database. Represents the simplest translation action - without DTO models.
    /// </summary>
    public class EntityActionsPerformer : IEntityActionsPerformer, IDisposable
    {
        /// <summary>
        /// The context behind every query and change in this class; it is disposed in
        /// Dispose(bool), so the instance cannot be used after Dispose.
        /// </summary>
        private readonly SynchEntitiesDbContext _synchEntitiesDbContext;
        /// <summary>
        /// Captured once from the user context in the constructor; AddToSynchronizationAsRoot
        /// stamps this value on each new root node.
        /// </summary>
        private string _userSid;
        private readonly ILogger _logger;
        private readonly ILoggedUserContext _userContext;
        private readonly IScheduleRepository<FileSchedule> _fileScheduleRepository;
        private readonly IScheduleRepository<DatabaseSchedule> _dbScheduleRepository;

        /// <summary>
        /// Lazy cache of the USN journal rows keyed by their ID. It is null until the first read of
        /// TrackedUsnJournalDict, and Save rebuilds it after every commit, so rows added with a
        /// newly generated ID appear in it.
        /// </summary>
        private Dictionary<long, TrackedUsnjournals> _trackedUsnJournalsDict;
        public Dictionary<long, TrackedUsnjournals> TrackedUsnJournalDict
        {
            get
            {
                // The first access loads the whole TrackedUSNJournals table; later accesses reuse
                // the dictionary until Save replaces it.
                if (_trackedUsnJournalsDict == null)
                {
                    return _trackedUsnJournalsDict = _synchEntitiesDbContext.TrackedUSNJournals.ToDictionary(x => x.ID);
                }
                return _trackedUsnJournalsDict;
            }
        }

        /// <summary>
        /// Guards every use of the shared context. A C# lock is re-entrant for the thread that
        /// holds it, so a locked method can call Save, GetFolder or another locked helper without
        /// blocking itself.
        /// </summary>
        private readonly object _lock = new object();

        #region Init

        /// <summary>
        /// Set by the first Dispose(bool) call so the context is disposed once even when both
        /// Dispose and the finalizer run.
        /// </summary>
        private bool disposedValue = false;

        public EntityActionsPerformer(SynchEntitiesDbContext synchEntitiesDbContext, ILogger logger, ILoggedUserContext userContext, IScheduleRepository<FileSchedule> fileScheduleRepository, IScheduleRepository<DatabaseSchedule> dbScheduleRepository)
        {
            _synchEntitiesDbContext = synchEntitiesDbContext;
            _logger = logger;
            _userContext = userContext;
            _userSid = userContext.UserSid;
            _fileScheduleRepository = fileScheduleRepository;
            _dbScheduleRepository = dbScheduleRepository;
        }

        /// <summary>
        /// Commits all tracked changes and then reloads the USN journal dictionary from the
        /// database. Every write path in this class commits through here except DeleteMultiDbTask,
        /// which calls SaveChanges directly and so leaves the cache as it was.
        /// </summary>
        private void Save()
        {
            lock (_lock)
            {
                _synchEntitiesDbContext.SaveChanges();
                _trackedUsnJournalsDict = _synchEntitiesDbContext.TrackedUSNJournals.ToDictionary(x => x.ID);
            }
        }

        #endregion

        #region DATABASE Backup
        /// <summary>
        /// Returns the server-side ids (BackupInfoIdOnServer) of every backup task.
        /// GetDatabaseBackupsIds below returns local row ids instead, so the two lists are not
        /// interchangeable.
        /// </summary>
        public IList<long> GetDatabasesBackupIds()
        {
            lock (_lock) { return _synchEntitiesDbContext.BackupTasks.Select(t => t.BackupInfoIdOnServer).ToList(); }
        }

        /// <summary>
        /// Local Id values of the backup tasks attached to one schedule; an empty list when none
        /// match.
        /// </summary>
        public List<long> GetDatabaseBackupsIds(long scheduleId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTasks.Where(x => x.ScheduleId == scheduleId).Select(x => x.Id).ToList();
            }

        }

        #endregion // !DATABASE Backup

        #region RootNode CRUD

        /// <summary>
        /// Builds a RootNode from the paths and the remote file description. Encrypt is stored as 1
        /// or 0 from IsEncrypted. The node is only added to the context, so the caller must call
        /// Save; AddToSynchronizationAsRoot does so after also adding the top element.
        /// </summary>
        private void AddRoot(IBardLocalPath localPath, IBardVisualRemotePath remotePath,
            RemoteFileDescription remoteFileDescription, bool forceVSS, long? databaseId, long? scheduleId,
            int? credentialsId, bool twoWaySync, string userSid)
        {
            var node = new RootNode(_userContext)
            {
                LocalPath = localPath.FullPath,
                RemotePath = remotePath.FullPath,
                Encrypt = (remoteFileDescription.IsEncrypted) ? 1 : 0,
                Compress = remoteFileDescription.CompressPackages,
                ForceVss = forceVSS,
                DatabaseID = databaseId,
                TwoWaySync = twoWaySync,
                UserSid = userSid
            };

            lock (_lock)
            {
                node.IdSchedule = scheduleId;
                // A null or unknown credentialsId matches no row, and the root is then created
                // without credentials.
                node.Credentials = _synchEntitiesDbContext.Credentials.FirstOrDefault(c => c.Id == credentialsId);
                node.Port = localPath.Port;
                _synchEntitiesDbContext.RootNodes.Add(node);
            }
        }

        /// <summary>
        /// The predicate is a Func, not an expression, so Enumerable.Where applies: every root row
        /// is read from the database and the filter runs in memory.
        /// </summary>
        private List<ISynchronizationRoot> GetRoots(Func<RootNode, bool> expr)
        {
            lock (_lock)
            {
                var l = _synchEntitiesDbContext.RootNodes.Where(expr).ToList();
                return l.ToList<ISynchronizationRoot>();
            }
        }
        /// <summary>
        /// Returns the tracked entity itself, so fields set on it by the caller are persisted by
        /// the next Save; null when no root has exactly this local path.
        /// </summary>
        private RootNode GetRootForReferenceUpdate(IBardLocalPath localPath)
        {
            lock (_lock) return _synchEntitiesDbContext.RootNodes.FirstOrDefault(x => x.LocalPath == localPath.FullPath);
        }
        /// <summary>
        /// Same as the local-path overload, but matched on the root's remote path string.
        /// </summary>
        private RootNode GetRootForReferenceUpdate(IBardVisualRemotePath remotePath)
        {
            lock (_lock) return _synchEntitiesDbContext.RootNodes.FirstOrDefault(x => x.RemotePath == remotePath.FullPath);
        }
        private ISynchronizationRoot GetRoot(IBardVisualRemotePath remotePath)
        {
            return GetRootForReferenceUpdate(remotePath);
        }
        private ISynchronizationRoot GetRoot(IBardLocalPath localPath)
        {
            return GetRootForReferenceUpdate(localPath);
        }

        /// <summary>
        /// SingleOrDefault gives null when no root has the id and throws InvalidOperationException
        /// if more than one row matches.
        /// </summary>
        public ISynchronizationRoot GetRootNode(long rootNodeId)
        {

            lock (_lock)
            {
                return _synchEntitiesDbContext.RootNodes.SingleOrDefault(x => x.Id == rootNodeId);
            }
        }
        /// <summary>
        /// Returns the root only when it is a one-way root (TwoWaySync false); a two-way root with
        /// the same id yields null.
        /// </summary>
        public ISynchronizationRoot GetFilesBackup(long backupId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.RootNodes.SingleOrDefault(x => x.Id == backupId && x.TwoWaySync == false);
            }
        }
        /// <summary>
        /// Looks up a root by an exact local path string rather than an IBardLocalPath.
        /// </summary>
        public ISynchronizationRoot GetRootNode(string localPath)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.RootNodes.SingleOrDefault(x => x.LocalPath == localPath);
            }
        }

        /// <summary>
        /// Unlike TryToGetRootNode, a missing root raises ElementNotFoundException naming the
        /// RootNodes table and the path.
        /// </summary>
        public ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardLocalPath localPath)
        {
            var root = GetRoot(localPath);
            ThrowNotFoundForPathIfIsNull(root, ElementNotFoundException.DBTable.RootNodes, localPath);
            return root;
        }
        public ISynchronizationRoot
            GetRootNodeWithExceptionThrowing(IBardVisualRemotePath remotePath)
        {
            var root = GetRoot(remotePath);
            ThrowNotFoundForPathIfIsNull(root, ElementNotFoundException.DBTable.RootNodes, remotePath);
            return root;
        }

        /// <summary>
        /// Never throws for a missing root; the out value is null and the result false.
        /// </summary>
        public bool TryToGetRootNode(IBardLocalPath localPath, out ISynchronizationRoot rootNode)
        {
            rootNode = GetRoot(localPath);
            return (rootNode != null);
        }
        public bool TryToGetRootNode(IBardVisualRemotePath remotePath, out ISynchronizationRoot rootNode)
        {
            rootNode = GetRoot(remotePath);
            return (rootNode != null);

        }

        /// <summary>
        /// Ids of every root whose IdSchedule equals scheduleId; roots with no schedule never
        /// match.
        /// </summary>
        public List<long> GetRootNodeIdsByScheduleId(long scheduleId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.RootNodes.
                    Where(x => x.IdSchedule == scheduleId).
                    Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// The root is found again by its TargetRemotePath and the flag set on the tracked entity;
        /// Save then commits it.
        /// </summary>
        public void UpdateForceVSS(ISynchronizationRoot root, bool forceVSS)
        {
            GetRoot(root.TargetRemotePath).ForceVSS = forceVSS;
            Save();
        }

        /// <summary>
        /// Same pattern as UpdateForceVSS, writing ForceHashsum on the root found by remote path.
        /// </summary>
        public void UpdateForceHashsum(ISynchronizationRoot root, bool forceHashsum)
        {
            GetRoot(root.TargetRemotePath).ForceHashsum = forceHashsum;
            Save();
        }

        public void SetCompression(ISynchronizationRoot root, bool compression)
        {
            GetRoot(root.TargetRemotePath).Compression = compression;
            Save();
        }

        /// <summary>
        /// Unlike its neighbours, this one locates the root by the local path of the given root,
        /// not by its remote path.
        /// </summary>
        public void SetFilter(ISynchronizationRoot root, long filterID)
        {
            GetRoot(root.LocalPath).FilterID = filterID;
            Save();
        }

        /// <summary>
        /// The database id is written to RemoteId on the root found by remote path.
        /// </summary>
        public void UpdateTaskDatabaseId(ISynchronizationRoot root, long? databaseID)
        {
            GetRoot(root.TargetRemotePath).RemoteId = databaseID;
            Save();
        }

        /// <summary>
        /// A null id, or an id with no Credentials row, leaves credentials null, so CredentialsId
        /// is cleared rather than set.
        /// </summary>
        public void UpdateCredentialsId(ISynchronizationRoot root, int? credentialsID)
        {
            lock (_lock)
            {
                Credentials credentials = null;
                if (credentialsID.HasValue)
                {
                    credentials = _synchEntitiesDbContext.Credentials.FirstOrDefault(c => c.Id == credentialsID);
                }

                GetRootForReferenceUpdate(root.TargetRemotePath).CredentialsId = credentials?.Id;
                Save();
            }
        }

        /// <summary>
        /// The root is located by local path and its IdSchedule replaced; Save commits inside the
        /// same lock.
        /// </summary>
        public void SetSchedule(ISynchronizationRoot root, long scheduleId)
        {
            lock (_lock)
            {
                var rootNode = GetRoot(root.LocalPath);
                rootNode.IdSchedule = scheduleId;
                Save();
            }
        }

        /// <summary>
        /// Chooses roots whose remote path is strictly longer than the given path and starts with
        /// it. For a root at "/a", "/a/b" is returned and "/a" itself is not. The test is a plain
        /// character prefix, with no separator check as in GetSubtreeFiles.
        /// </summary>
        public ICollection<ISynchronizationRoot> GetSynchronizationRootChildren(
            IBardVisualRemotePath root)
        {
            return GetRoots(
                rootNode => (rootNode.RemotePath.Length > root.FullPath.Length) &&
                (root.FullPath == rootNode.RemotePath.Substring(0, root.FullPath.Length)));
        }

        /// <summary>
        /// Every root node, loaded into memory through GetRoots.
        /// </summary>
        public ICollection<ISynchronizationRoot> GetSynchronizationRootElements()
        {
            return GetRoots(r => true);
        }

        public ICollection<ISynchronizationRoot> GetFilesBackups()
        {
            return GetRoots(r => r.TwoWaySync == false);
        }

        /// <summary>
        /// Filters to one-way roots and then joins them with the distinct ids in memory. Each
        /// matching root appears once in root order, and ids with no matching root are dropped.
        /// </summary>
        public ICollection<ISynchronizationRoot> GetFilesBackups(IEnumerable<long> ids)
        {
            return GetRoots(r => r.TwoWaySync == false).Join(
                ids.Distinct(),
                r => r.Id, i => i, (r, i) => r).ToList();
        }

        /// <summary>
        /// Only roots with TwoWaySync set.
        /// </summary>
        public ICollection<ISynchronizationRoot> GetTwoWaySynchronizationRootElements()
        {
            return GetRoots(r => r.TwoWaySync == true);
        }
        #endregion // !RootNode CRUD

        #region SynchronizedElement CRUD

        /// <summary>
        /// Builds expression trees, not delegates, so Any and FirstOrDefault over Files or
        /// Directories translate into SQL comparisons on the stored path columns instead of loading
        /// the tables.
        /// </summary>
        private static class PathCheck
        {
            public static System.Linq.Expressions.Expression<Func<IbardFile, bool>> File(IBardLocalPath localPath) =>
                x => (x.LocalPath == localPath.FullPath);

            public static System.Linq.Expressions.Expression<Func<IbardFile, bool>> File(
                IBardVisualRemotePath remotePath) =>
                x => (x.RemotePath == remotePath.FullPath);

            /// <summary>
            /// Dispatches on the runtime type: a local path compares LocalPath, anything else is
            /// cast to IBardVisualRemotePath and compares RemotePath, so a path of a third kind
            /// throws InvalidCastException.
            /// </summary>
            public static System.Linq.Expressions.Expression<Func<IbardFile, bool>> File(IBardPath path) =>
                (path is IBardLocalPath localPath) ? File(localPath) : File((IBardVisualRemotePath)path);

            public static System.Linq.Expressions.Expression<Func<IbardDirectory, bool>> Directory(
                IBardLocalPath localPath) =>
                x => (x.LocalPath == localPath.FullPath);

            public static System.Linq.Expressions.Expression<Func<IbardDirectory, bool>> Directory(
                IBardVisualRemotePath remotePath) =>
                x => (x.RemotePath == remotePath.FullPath);

            public static System.Linq.Expressions.Expression<Func<IbardDirectory, bool>> Directory(IBardPath path) =>
                (path is IBardLocalPath localPath) ? Directory(localPath) : Directory((IBardVisualRemotePath)path);
        }


        /// <summary>
        /// True when any file row has exactly this remote path; folders are checked separately by
        /// FolderExistsInDatabase.
        /// </summary>
        public bool FileExistsInDatabase(IBardVisualRemotePath path)
        {
            lock (_lock) { return _synchEntitiesDbContext.Files.Any(PathCheck.File(path)); }
        }

        public bool FolderExistsInDatabase(IBardVisualRemotePath path)
        {
            lock (_lock) { return _synchEntitiesDbContext.Directories.Any(PathCheck.Directory(path)); }
        }

        public bool FileExistsInDatabase(IBardLocalPath path)
        {
            lock (_lock) { return _synchEntitiesDbContext.Files.Any(PathCheck.File(path)); }
        }

        public bool FolderExistsInDatabase(IBardLocalPath path)
        {
            lock (_lock) { return _synchEntitiesDbContext.Directories.Any(PathCheck.Directory(path)); }
        }

        /// <summary>
        /// First file row whose local or remote path equals the path (chosen by PathCheck.File);
        /// null when none.
        /// </summary>
        private IbardFile GetFile(IBardPath path)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.Files.FirstOrDefault(PathCheck.File(path));
            }
        }

        private IbardDirectory GetFolder(IBardPath path)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.Directories.FirstOrDefault(PathCheck.Directory(path));
            }
        }

        /// <summary>
        /// Looks for a file first and falls back to a folder, so a path stored as both resolves to
        /// the file.
        /// </summary>
        private IMutableSynchronizedElement GetElement(IBardPath path) => (IMutableSynchronizedElement)GetFile(path) ?? GetFolder(path);

        /// <summary>
        /// Another in-memory filter: the Func predicate makes Enumerable.Where read every file row
        /// before filtering.
        /// </summary>
        private List<ISynchronizedFile> LoadFiles(Func<IbardFile, bool> predicate)
        {
            lock (_lock)
            {
                var l = _synchEntitiesDbContext.Files.Where(predicate).ToList();
                return (l).ToList<ISynchronizedFile>();
            }
        }

        /// <summary>
        /// Same as LoadFiles for directories; Cast converts each IbardDirectory to
        /// ISynchronizedFolder.
        /// </summary>
        private List<ISynchronizedFolder> LoadFolders(Func<IbardDirectory, bool> expr)
        {
            lock (_lock)
            {
                var l = _synchEntitiesDbContext.Directories.Where(expr).ToList();
                return (l).Cast<ISynchronizedFolder>().ToList();
            }
        }

        /// <summary>
        /// Returns the filter unevaluated; rows are read only when the caller enumerates the
        /// result, after this lock has been released.
        /// </summary>
        private IEnumerable<IbardFile> LoadFilesRaw(Func<IbardFile, bool> predicate)
        {
            lock (_lock) { return _synchEntitiesDbContext.Files.Where(predicate); }
        }

        private IEnumerable<IbardDirectory> LoadFoldersRaw(Func<IbardDirectory, bool> expr)
        {
            lock (_lock) { return _synchEntitiesDbContext.Directories.Where(expr); }
        }



        /// <summary>
        /// Shared not-found guard: a null element raises ElementNotFoundException carrying the
        /// table, the path and a message built from NoElementWithPathMsg.
        /// </summary>
        private static void ThrowNotFoundForPathIfIsNull(object elementData, ElementNotFoundException.DBTable table,
            IBardPath path)
        {
            if (elementData == null)
            {
                throw new ElementNotFoundException(table, path.FullPath, String.Format(NoElementWithPathMsg, path.FullPath));
            }
        }

        private const string NoElementWithPathMsg = "There is no element in database under path: {0}";

        /// <summary>
        /// Throwing lookup for one file by local path; see TryGetElementDataByLocalPath for a
        /// non-throwing variant.
        /// </summary>
        public ISynchronizedFile GetFileDataByLocalPath(IBardLocalPath pathToElement)
        {
            var v = GetFile(pathToElement);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.Files, pathToElement);
            return v;
        }

        public ISynchronizedFile GetFileDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            var v = GetFile(remotePath);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.Files, remotePath);
            return v;
        }


        /// <summary>
        /// Direct children only: a file matches when its parent folder's local path equals the
        /// given path, so files deeper in the tree are excluded; top-level files with no Parent are
        /// skipped.
        /// </summary>
        public ICollection<ISynchronizedFile> GetAllFilesDataByLocalPath(IBardLocalPath pathToParentDirectory)
        {
            lock (_lock) { return LoadFiles(f => (f.Parent != null) && (f.Parent.LocalPath == pathToParentDirectory.FullPath)); }
        }
        /// <summary>
        /// Remote-path counterpart of GetAllFilesDataByLocalPath, also limited to direct children.
        /// </summary>
        public ICollection<ISynchronizedFile> GetAllFilesDataByRemotePath(IBardVisualRemotePath remotePathToParentDirectory)
        {
            lock (_lock) { return LoadFiles(f => (f.Parent != null) && (f.Parent.RemotePath == remotePathToParentDirectory.FullPath)); }
        }

        public ICollection<ISynchronizedFolder> GetAllFoldersDataByLocalPath(IBardLocalPath pathToParentDirectory)
        {
            lock (_lock) { return LoadFolders(d => (d.Parent != null) && (d.Parent.LocalPath == pathToParentDirectory.FullPath)); }
        }

        /// <summary>
        /// Loads every directory and compares the status after TranslateStatus in memory.
        /// </summary>
        public ICollection<ISynchronizedFolder> GetAllFoldersByStatus(SynchronizationStatus status)
        {
            lock (_lock)
            {
                return LoadFolders(d => d.Status.TranslateStatus() == status);
            }
        }


        /// <summary>
        /// Non-throwing lookup through GetElement; the element may be a file or a folder.
        /// </summary>
        public bool TryGetElementDataByLocalPath(IBardLocalPath localPath, out ISynchronizedElement element)
        {
            element = GetElement(localPath);
            return (element != null);
        }

        public bool TryGetElementDataByRemotePath(IBardVisualRemotePath remotePath, out ISynchronizedElement element)
        {
            element = GetElement(remotePath);
            return (element != null);
        }

        /// <summary>
        /// Returns the element's DatabaseId, giving null both when no element exists and when the
        /// element has no database id.
        /// </summary>
        public long? GetElementByLocalPath(IBardLocalPath localPath)
        {
            var v = GetElement(localPath);
            return v?.DatabaseId;
        }
        public ISynchronizedFolder GetFolderDataByLocalPath(IBardLocalPath pathToElement)
        {
            var v = GetFolder(pathToElement);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.Directories, pathToElement);
            return v;
        }


        public ISynchronizedFolder GetFolderDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            var v = GetFolder(remotePath);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.Directories, remotePath);
            return v;
        }

        /// <summary>
        /// Matches the folder by its DatabaseId column; null when none.
        /// </summary>
        public ISynchronizedFolder GetFolderByRemoteId(long remoteId)
        {
            lock (_lock) { return _synchEntitiesDbContext.Directories.FirstOrDefault(d => d.DatabaseId == remoteId); }
        }

        /// <summary>
        /// Throwing lookup across both files and folders, reported against the FilesAndDirectories
        /// table.
        /// </summary>
        public IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath)
        {
            var v = GetElement(localPath);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.FilesAndDirectories, localPath);
            return v;
        }

        public IMutableSynchronizedElement GetElementDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            var v = GetElement(remotePath);
            ThrowNotFoundForPathIfIsNull(v, ElementNotFoundException.DBTable.FilesAndDirectories, remotePath);
            return v;
        }

        /// <summary>
        /// Throws through GetElementDataByLocalPath when nothing exists at the path, so no Save
        /// happens for a missing element.
        /// </summary>
        public void UpdateModificationDateByLocalPath(IBardLocalPath localPath, DateTime date)
        {
            lock (_lock)
            {
                GetElementDataByLocalPath(localPath).ModificationDate = date;
                Save();
            }
        }

        public void UpdateModificationDateByRemotePath(IBardVisualRemotePath remotePath, DateTime date)
        {
            lock (_lock)
            {
                GetElementDataByRemotePath(remotePath).ModificationDate = date;
                Save();
            }
        }

        /// <summary>
        /// The first call exists only to throw when the path is unknown. Every file and folder in
        /// the subtree, the element included, then gets DateTime.MinValue, which compares earlier
        /// than any other date, and one Save commits them all.
        /// </summary>
        public void SetMinimalModificationDateForElementAndChildren(
            IBardVisualRemotePath remotePath)
        {
            lock (_lock)
            {
                GetElementDataByRemotePath(remotePath);
                foreach (var file in GetSubtreeFiles(remotePath)) { file.ModificationDate = DateTime.MinValue; }
                foreach (var dir in GetSubtreeDirs(remotePath)) { dir.ModificationDate = DateTime.MinValue; }
                Save();
            }
        }

        /// <summary>
        /// Files first, then folders, of the remote subtree including the element itself; matching
        /// follows GetSubtreeFiles and GetSubtreeDirs.
        /// </summary>
        public ICollection<ISynchronizedElement> GetAllElementBelow(
            IBardVisualRemotePath remotePath)
        {
            lock (_lock)
            {
                var list = new List<ISynchronizedElement>();
                list.AddRange(GetSubtreeFiles(remotePath));
                list.AddRange(GetSubtreeDirs(remotePath));
                return list;
            }
        }

        public ICollection<ISynchronizedElement> GetAllElementBelow(IBardLocalPath localPath)
        {
            lock (_lock)
            {
                var list = new List<ISynchronizedElement>();
                list.AddRange(GetSubtreeFiles(localPath));
                list.AddRange(GetSubtreeDirs(localPath));
                return list;
            }
        }

        /// <summary>
        /// Only the folders of the local subtree, including the folder at localPath if it is one.
        /// </summary>
        public ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath)
        {
            lock (_lock) { return GetSubtreeDirs(localPath).Cast<ISynchronizedFolder>().ToList(); }
        }

        /// <summary>
        /// Gathers the element at remotePath, every modified file (LastTransferStatus not 0) and
        /// modified folder (IsModified) below it, and each of their ancestor folders, so the result
        /// forms connected branches from the top down to each change. The HashSet keeps any element
        /// reached twice only once.
        /// </summary>
        public ICollection<ISynchronizedElement> GetModifiedElementBelow(
            IBardVisualRemotePath remotePath)
        {
            lock (_lock)
            {
                var filesRaw = GetSubtreeModifiedFiles(remotePath);
                var dirsRaw = GetSubtreeModifiedDirs(remotePath);
                var set = new HashSet<ISynchronizedElement>();
                TryGetElementDataByRemotePath(remotePath, out var root);
                set.Add(root);

                foreach (var dir in dirsRaw)
                {
                    set.Add(dir);

                    var parent = dir.Parent;
                    // Skips the ancestor walk when the parent is already in the set; the walk
                    // otherwise adds the parent and every folder above it.
                    if (parent != null && !set.Contains(parent))
                    {
                        var ancestors = GetAncestorDirectoriesRecursively(parent);
                        set.UnionWith(ancestors);
                    }
                }

                foreach (var file in filesRaw)
                {
                    set.Add(file);

                    var parent = file.Parent;
                    if (parent != null && !set.Contains(parent))
                    {
                        var ancestors = GetAncestorDirectoriesRecursively(parent);
                        set.UnionWith(ancestors);
                    }
                }

                return set.ToList();
            }
        }


        /// <summary>
        /// Local-path twin of the remote version: the same set building, with the subtree and the
        /// starting element chosen by local path.
        /// </summary>
        public ICollection<ISynchronizedElement> GetModifiedElementBelow(IBardLocalPath localPath)
        {
            lock (_lock)
            {
                var filesRaw = GetSubtreeModifiedFiles(localPath);
                var dirsRaw = GetSubtreeModifiedDirs(localPath);
                var set = new HashSet<ISynchronizedElement>();
                TryGetElementDataByLocalPath(localPath, out var root);
                set.Add(root);

                foreach (var dir in dirsRaw)
                {
                    set.Add(dir);

                    var parent = dir.Parent;
                    if (parent != null && !set.Contains(parent))
                    {
                        var ancestors = GetAncestorDirectoriesRecursively(parent);
                        set.UnionWith(ancestors);
                    }
                }

                foreach (var file in filesRaw)
                {
                    set.Add(file);

                    var parent = file.Parent;
                    if (parent != null && !set.Contains(parent))
                    {
                        var ancestors = GetAncestorDirectoriesRecursively(parent);
                        set.UnionWith(ancestors);
                    }
                }

                return set.ToList();
            }
        }


        /// <summary>
        /// Returns the folder followed by each ancestor up to one with no Parent. For c inside b
        /// inside a this gives [c, b, a]. The recursion depth equals the folder's nesting depth.
        /// </summary>
        private ICollection<IbardDirectory> GetAncestorDirectoriesRecursively(IbardDirectory dir)
        {
            var list = new List<IbardDirectory> { dir };
            if (dir.Parent != null)
            { list.AddRange(GetAncestorDirectoriesRecursively(dir.Parent)); }

            return list;
        }


        public ISynchronizationRoot FindParentRootNodeByLocalPath(IBardLocalPath localPath)
        { return FindAncestorRootNode(localPath); }

        public ISynchronizationRoot FindParentRootNodeByRemotePath(
            IBardVisualRemotePath remotePath)
        { return FindAncestorRootNode(remotePath); }

        /// <summary>
        /// A file with no Parent is itself a root, so its own local path is looked up in RootNodes.
        /// Otherwise the search continues from the file's parent folder. When the path is not a
        /// file, it is treated as a folder path.
        /// </summary>
        private ISynchronizationRoot FindAncestorRootNode(IBardPath path)
        {
            lock (_lock)
            {
                var file = GetFile(path);

                if (file == null) { return FindAncestorRootNodeDirectory(path); }
                if (file.Parent == null) { return GetRootNodeWithExceptionThrowing(((ISynchronizedElement)file).LocalPath); }
                return FindAncestorRootNodeDirectory(((ISynchronizedElement)file.Parent).LocalPath);
            }
        }

        /// <summary>
        /// Climbs Parent links to the topmost folder and returns the root registered at that
        /// folder's local path; a missing folder or root throws ElementNotFoundException.
        /// </summary>
        private ISynchronizationRoot FindAncestorRootNodeDirectory(IBardPath path)
        {
            lock (_lock)
            {
                var dir = GetFolder(path);
                ThrowNotFoundForPathIfIsNull(dir, ElementNotFoundException.DBTable.FilesAndDirectories, path);
                while (dir.Parent != null) { dir = dir.Parent; }

                return GetRootNodeWithExceptionThrowing(((ISynchronizedElement)dir).LocalPath);
            }
        }

        /// <summary>
        /// False both for an unknown path and for any status other than Synchronized.
        /// </summary>
        public bool IsSynchronized(IBardLocalPath localPath)
        {
            var element = GetElement(localPath);
            return (element != null) && (element.Status == SynchronizationStatus.Synchronized);
        }

        public bool IsSynchronized(IBardVisualRemotePath remotePath)
        {
            var element = GetElement(remotePath);
            return (element != null) && (element.Status == SynchronizationStatus.Synchronized);
        }

        /// <summary>
        /// Only a stored element whose status is Ignored counts; an unknown path gives false.
        /// </summary>
        public bool IsIgnored(IBardLocalPath localPath)
        {
            var element = GetElement(localPath);
            return (element != null) && (element.Status == SynchronizationStatus.Ignored);
        }


        /// <summary>
        /// Throws for an unknown path; otherwise sets LastTransferStatus and saves.
        /// </summary>
        public void UpdateTransferStatusByLocalPath(IBardLocalPath localPath,
            LastTransferStatus transferStatus)
        {
            lock (_lock)
            {
                GetElementDataByLocalPath(localPath).LastTransferStatus = transferStatus;
                Save();
            }
        }

        public void UpdateTransferStatusByRemotePath(IBardVisualRemotePath remotePath,
            LastTransferStatus transferStatus)
        {
            lock (_lock)
            {
                GetElementDataByRemotePath(remotePath).LastTransferStatus = transferStatus;
                Save();
            }
        }

        /// <summary>
        /// Applies each element's status in turn and saves once at the end; a path with no stored
        /// element throws ElementNotFoundException before that Save.
        /// </summary>
        public void UpdateTransferStatusByLocalPath(List<NonRootElement> elementsToUpdate)
        {
            lock (_lock)
            {
                foreach (var nonRootElement in elementsToUpdate)
                {
                    GetElementDataByLocalPath(nonRootElement.LocalPath).LastTransferStatus =
                        nonRootElement.LastTransferStatus;
                }

                Save();
            }
        }

        /// <summary>
        /// Throws for an unknown path before the private overload runs.
        /// </summary>
        public void UpdateDatabaseId(IBardLocalPath localPath, long? dbId)
        {
            UpdateDatabaseId(GetElementDataByLocalPath(localPath), dbId);
        }
        public void UpdateDatabaseId(IBardVisualRemotePath remotePath, long? dbId)
        {
            UpdateDatabaseId(GetElementDataByRemotePath(remotePath), dbId);
        }
        /// <summary>
        /// A null dbId changes nothing and saves nothing. Folders and files are handled in separate
        /// branches because DatabaseId is set through IMutableSynchronizedFolder or
        /// IMutableSynchronizedFile.
        /// </summary>
        private void UpdateDatabaseId(IMutableSynchronizedElement elementData, long? dbId)
        {
            lock (_lock)
            {
                if (!dbId.HasValue) { return; }
                if (elementData is IMutableSynchronizedFolder folder) { folder.DatabaseId = dbId; Save(); return; }
                if (elementData is IMutableSynchronizedFile file) { file.DatabaseId = dbId; Save(); }
            }
        }

        /// <summary>
        /// Missing elements are ignored without error; otherwise Revision is replaced and saved.
        /// </summary>
        public void UpdateRevision(IBardPath path, long revision)
        {
            lock (_lock)
            {
                var element = GetElement(path);
                if (element == null) { return; }
                element.Revision = revision;
                Save();
            }
        }

        /// <summary>
        /// New elements always start as Synchronized with revision 0. A local status other than
        /// LocalFile or LocalDirectory throws IOException. Nothing is saved here; callers save.
        /// </summary>
        private void AddNewElement(IBardLocalPath localPath, IBardVisualRemotePath remotePath, LocalElementStatus localStatus,
            IbardDirectory parent, DateTime modificationTime, long? databaseId, LastTransferStatus transferStatus)
        {
            if (localStatus == LocalElementStatus.LocalFile)
            {
                AddFile(parent, localPath, remotePath, modificationTime, transferStatus, SynchronizationStatus.Synchronized, 0, databaseId);
            }
            else if (localStatus == LocalElementStatus.LocalDirectory)
            {
                AddFolder(parent, localPath, remotePath, modificationTime, transferStatus,
                    SynchronizationStatus.Synchronized, 0, databaseId);
            }
            else
            { throw new IOException($"Could not find element under path {localPath}"); }
        }


        /// <summary>
        /// Re-adds an existing element object as a fresh row under parent: files through AddFile,
        /// anything else cast to a folder.
        /// </summary>
        private void AddElement(IMutableSynchronizedElement elem, IbardDirectory parent)
        {
            if (elem is IMutableSynchronizedFile file) { AddFile(file, parent); return; }
            AddFolder((IMutableSynchronizedFolder)elem, parent);
        }

        private void AddFolder(IMutableSynchronizedFolder elem, IbardDirectory parent)
        {
            AddFolder(parent, elem.LocalPath, elem.RemotePath, elem.ModificationDate, elem.LastTransferStatus, elem.Status, elem.Revision, elem.DatabaseId);
        }

        /// <summary>
        /// Creates and adds a folder row and returns it, so AddFolders can use each new folder as
        /// the parent of the next one in the chain.
        /// </summary>
        private IbardDirectory AddFolder(IbardDirectory parent, IBardLocalPath localPath,
            IBardVisualRemotePath remotePath, DateTime modificationDate,
            LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision, long? databaseID)
        {
            var dir = new IbardDirectory();
            UpdateElement(dir, parent, localPath, remotePath, modificationDate, lastTransferStatus, status, revision, databaseID);
            lock (_lock)
            {
                _synchEntitiesDbContext.Directories.Add(dir);
                return dir;
            }
        }

        private void AddFile(ISynchronizedFile elem, IbardDirectory parent)
        {
            AddFile(parent, elem.LocalPath, elem.RemotePath, elem.ModificationDate, elem.LastTransferStatus,
                elem.Status, elem.Revision, elem.DatabaseId);
        }

        /// <summary>
        /// Same as the folder overload for files; the file is added to the context without saving.
        /// </summary>
        private void AddFile(IbardDirectory parent, IBardLocalPath localPath,
            IBardVisualRemotePath remotePath, DateTime modificationDate,
            LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision, long? databaseId)
        {
            var file = new IbardFile();
            UpdateElement(file, parent, localPath, remotePath, modificationDate, lastTransferStatus, status, revision, databaseId);
            lock (_lock)
            {
                _synchEntitiesDbContext.Files.Add(file);
            }
        }


        /// <summary>
        /// A folder at the path is removed first; only when none exists is a file looked up and
        /// removed. Either branch saves.
        /// </summary>
        public void DeleteElement(IBardPath path)
        {
            lock (_lock)
            {
                var dir = GetFolder(path);
                if (dir != null) { RemoveDir(dir); return; }
                RemoveFile(path);
            }
        }


        private void RemoveDir(IbardDirectory dirToRemove)
        {
            _synchEntitiesDbContext.Directories.Remove(dirToRemove);
            Save();
        }

        /// <summary>
        /// Removes the file row found by GetFile through the context's generic Remove, then saves.
        /// </summary>
        private void RemoveFile(IBardPath path)
        {
            var fileData = GetFile(path);
            _synchEntitiesDbContext.Remove(fileData);
            Save();
        }


        /// <summary>
        /// Copies every tracked field onto an element, including Parent; both new-row creation and
        /// the batch path in AddToSynchronizationAsNonRoot fill elements through it.
        /// </summary>
        private void UpdateElement(IMutableSynchronizedElement elem, IbardDirectory parent, IBardLocalPath localPath,
            IBardVisualRemotePath remotePath, DateTime modificationDate,
            LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision, long? databaseId)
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
        #endregion // !SynchronizedElement CRUD

        #region filter CRUD

        /// <summary>
        /// Converts the stored filter with ToFilterData; null when no filter has the id.
        /// </summary>
        public FilterData GetFilter(long filterId)
        {
            lock (_lock) { return _synchEntitiesDbContext.Filters.FirstOrDefault(f => f.Id == filterId)?.ToFilterData(); }
        }

        /// <summary>
        /// Matches the filter name with string Equals, case-sensitive in C#; null when not found.
        /// </summary>
        public FilterData GetFilter(string filterName)
        {
            lock (_lock) { return _synchEntitiesDbContext.Filters.FirstOrDefault(f => f.Name.Equals(filterName))?.ToFilterData(); }
        }

        /// <summary>
        /// A root with no filter passes 0 through GetValueOrDefault, so the result is the filter
        /// with id 0 if one exists, else null.
        /// </summary>
        public FilterData GetFilter(ISynchronizationRoot rootNode)
        {
            return GetFilter(rootNode.FilterID.GetValueOrDefault());
        }

        public FilterData GetFilter(IDatabaseServerTask rootNode)
        {
            return GetFilter(rootNode.UpdateFilterId);
        }

        /// <summary>
        /// The filter is matched by ProfileId; an unknown id is ignored without saving.
        /// </summary>
        public void UpdateFilter(FilterData filterToSave)
        {
            lock (_lock)
            {
                var foundFilter = _synchEntitiesDbContext.Filters.FirstOrDefault(f => f.Id == filterToSave.ProfileId);
                if (foundFilter == null) { return; }
                foundFilter.Update(filterToSave);
                Save();
            }
        }

        /// <summary>
        /// The smallest filter Id, or null when the table is empty; Any is checked first because
        /// Min over an empty set throws.
        /// </summary>
        public long? GetDefaultIdForFilters()
        {
            lock (_lock)
            {
                if (_synchEntitiesDbContext.Filters.Any())
                {
                    return _synchEntitiesDbContext.Filters.Min(filter => filter.Id);
                }

                return null;
            }
        }

        public ProfiledItemsCollection<FilterData> GetAllFilters()
        {
            lock (_lock)
            {
                var result = new ProfiledItemsCollection<FilterData>();
                foreach (var filter in _synchEntitiesDbContext.Filters)
                { result.Add(filter.ToFilterData()); }

                return result;
            }
        }

        /// <summary>
        /// Save makes the database generate the filter Id, which is then copied into
        /// filterData.ProfileId and returned.
        /// </summary>
        public long AddFilter(FilterData filterData)
        {
            lock (_lock)
            {
                var filter = new Filter();
                filter.Update(filterData);
                _synchEntitiesDbContext.Filters.Add(filter);
                Save();

                filterData.ProfileId = filter.Id.Value;
                return filterData.ProfileId;
            }
        }

        /// <summary>
        /// Roots that use the filter are moved to Filter.DefaultID before it is removed, and one
        /// Save commits both. If the filter does not exist the roots are still moved.
        /// </summary>
        public void DeleteSingleFilter(long profileId)
        {
            lock (_lock)
            {
                var ID = profileId;
                var rootsToUpdate = _synchEntitiesDbContext.RootNodes.Where(r => r.IdFilter == ID);

                foreach (var item in rootsToUpdate)
                { item.IdFilter = Filter.DefaultID.Value; }


                var itemToRemove = _synchEntitiesDbContext.Filters.FirstOrDefault(f => f.Id == ID);
                if (itemToRemove != null) { _synchEntitiesDbContext.Filters.Remove(itemToRemove); }
                Save();
            }
        }
        #endregion // !filter CRUD

        #region SYNCH schedules
        #region SYNCH - schedule repository operations

        /// <summary>
        /// File and database schedules are delegated to their repositories. Add and Update run
        /// under this lock, while the delete and get methods below call the repositories without
        /// it.
        /// </summary>
        public long AddFileSchedule(FileSchedule schedule)
        {
            lock (_lock) { return _fileScheduleRepository.AddNewSchedule(schedule); }
        }

        public long UpdateFileSchedule(FileSchedule schedule)
        {
            lock (_lock) { return _fileScheduleRepository.UpdateNewSchedule(schedule); }
        }

        public void DeleteFileSchedule(long scheduleId)
            => _fileScheduleRepository.DeleteNewSchedule(scheduleId);

        public FileSchedule GetFileSchedule(long scheduleId)
            => _fileScheduleRepository.GetNewSchedule(scheduleId);

        public List<FileSchedule> GetFileSchedules()
            => _fileScheduleRepository.GetNewSchedules();


        public long AddDbSchedule(DatabaseSchedule schedule)
        {
            lock (_lock) { return _dbScheduleRepository.AddNewSchedule(schedule); }
        }

        public long UpdateDbSchedule(DatabaseSchedule schedule)
        {
            lock (_lock) { return _dbScheduleRepository.UpdateNewSchedule(schedule); }
        }
        public void DeleteDbSchedule(long scheduleId) => _dbScheduleRepository.DeleteNewSchedule(scheduleId);


        public DatabaseSchedule GetDbSchedule(long scheduleId) => _dbScheduleRepository.GetNewSchedule(scheduleId);

        public List<DatabaseSchedule> GetDbSchedules() => _dbScheduleRepository.GetNewSchedules();

        #endregion

        #region SYNCH newSchedule CRUD
        /// <summary>
        /// Include loads the triggers in the same query; an unknown schedule yields an empty array
        /// instead of an exception.
        /// </summary>
        public long[] GetTriggerIdsForSchedule(long scheduleId)
        {
            lock (_lock)
            {
                var fetchResult = _synchEntitiesDbContext.NewSchedules
                    .Include(x => x.NewTriggers)
                    .FirstOrDefault(s => s.NewScheduleId == scheduleId);

                return fetchResult == null ? new long[0] : fetchResult.NewTriggers.Select(t => t.NewTriggerId).ToArray();
            }
        }

        /// <summary>
        /// Returns null for an unknown schedule. Each stored trigger is JSON, read with converters
        /// for the Trigger hierarchy and for BaseTimeOption time settings so the concrete types are
        /// restored.
        /// </summary>
        public List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId)
        {
            lock (_lock)
            {
                var result = _synchEntitiesDbContext.NewSchedules.FirstOrDefault(s => s.NewScheduleId == scheduleId);
                if (result == null) { return null; }

                return result.NewTriggers.Select(x =>
                {
                    var trigWrapper = new TriggerWrapper();
                    trigWrapper.Id = x.NewTriggerId;
                    trigWrapper.Trigger =
                        JsonConvert.DeserializeObject<Schedules.AppTriggers.Trigger>(x.JsonTrigger,
                            new JsonTriggerConverter<Schedules.AppTriggers.Trigger>(),
                            new JsonTimeSettingsConverter<BaseTimeOption>());
                    return trigWrapper;
                }).ToList();
            }
        }
        #region SYNCH - trigger lookup

        /// <summary>
        /// Throws DBScheduleNotFoundException, built from the trigger id, when no trigger row
        /// matches.
        /// </summary>
        public long GetScheduleIdByTriggerId(long triggerId)
        {
            lock (_lock)
            {
                var result = _synchEntitiesDbContext.NewTriggers.FirstOrDefault(t => t.NewTriggerId == triggerId);
                if (result == null) { throw new DBScheduleNotFoundException(triggerId); }
                return result.NewScheduleId;
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// The Default column holds a one-letter type code; the first schedule row with that code
        /// supplies the id, and null means none exists.
        /// </summary>
        private long? GetDefaultScheduleByType(string type)
        {
            lock (_lock)
            {
                var s = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(x => x.Default == type);
                return s?.ScheduleId;
            }
        }

        /// <summary>
        /// "D", "F" and "W" are the codes queried for the database, files and weekly defaults;
        /// other methods in this class treat "N" as a normal schedule.
        /// </summary>
        public long? GetDefaultScheduleDatabasesId() => GetDefaultScheduleByType("D");

        public long? GetDefaultScheduleFilesId() => GetDefaultScheduleByType("F");

        public long? GetDefaultScheduleWeeklyId() => GetDefaultScheduleByType("W");

        /// <summary>This method is needed when we open application with
        /// previous db schema,
        /// it will find special scheduleses that did not have this parameter filled
        /// and set it to normal</summary>
        public void FindAndFixSpecialSchedulesAmongNormal()
        {
            lock (_lock)
            {
                var query = from sc in _synchEntitiesDbContext.ScheduleNames
                            where sc.Default == "N"
                            select sc;

                // Each row marked "N" is deserialized. Rows that fail to convert are skipped. A
                // schedule that still reports IsDefaultProfile is switched to Normal and rewritten
                // through InsertOrUpdateSchedule, which keeps its Id and replaces its triggers.
                foreach (var scheduleslModel in query)
                {
                    var correspondingSchedulesFromLocalCommandHandler = scheduleslModel.ToSchedule();

                    if (correspondingSchedulesFromLocalCommandHandler == null)
                        continue;

                    if (correspondingSchedulesFromLocalCommandHandler.IsDefaultProfile)
                    {
                        correspondingSchedulesFromLocalCommandHandler.Type = ScheduleType.Normal;
                        InsertOrUpdateSchedule(correspondingSchedulesFromLocalCommandHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the first schedule with the given code as "N" and also rewrites its serialized
        /// form with Type Normal, so the column and the stored schedule agree.
        /// </summary>
        public void SetScheduleToNonDefault(string type)
        {
            lock (_lock)
            {
                //setting file default to nonspecial
                var found = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.Default == type);
                if (found == null) { return; }
                found.Default = "N";
                var sch = found.ToSchedule();
                sch.Type = ScheduleType.Normal;
                InsertOrUpdateSchedule(sch);
                Save();
            }
        }

        /// <summary>
        /// Reads the name from NewSchedules, not ScheduleNames; an unknown id throws
        /// ScheduleNotFoundException.
        /// </summary>
        public string GetScheduleName(long scheduleId)
        {
            lock (_lock)
            {
                var found = _synchEntitiesDbContext.NewSchedules.FirstOrDefault(s => s.NewScheduleId == scheduleId);
                if (found == null) { throw new ScheduleNotFoundException(scheduleId); }
                return found.Name;
            }
        }

        /// <summary>
        /// One descriptor per ScheduleNames row, in no requested order.
        /// </summary>
        public IScheduleDescriptor[] GetSchedulesDescriptors()
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.ScheduleNames.Select(sn => new ScheduleDescriptor(sn)).ToArray();
            }
        }

        /// <summary>
        /// Throws DBScheduleNotFoundException for an unknown id instead of returning null.
        /// </summary>
        public IScheduleDescriptor GetScheduleDescriptor(long scheduleId)
        {
            lock (_lock)
            {
                var found = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.ScheduleId == scheduleId);
                if (found == null) { throw new DBScheduleNotFoundException(scheduleId); }
                return new ScheduleDescriptor(found);
            }
        }

        /// <summary>
        /// Include loads the triggers with the row. The converted schedule gets the row's id set
        /// explicitly. Null is returned both for a missing row and for one that ToSchedule cannot
        /// convert.
        /// </summary>
        public Schedule GetSchedule(long scheduleId)
        {
            lock (_lock)
            {
                var model = _synchEntitiesDbContext.ScheduleNames
                    .Include(x => x.ScheduleTriggers)
                    .FirstOrDefault(s => s.ScheduleId == scheduleId);

                if (model != null)
                {
                    var converted = model.ToSchedule();
                    if (converted != null)
                    {
                        converted.Id = scheduleId;
                        return converted;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// With onlyPreDefinedSchedules every row except "N" rows is kept, otherwise all rows;
        /// conversion runs in memory and rows that convert to null are dropped.
        /// </summary>
        public List<Schedule> GetSchedules(bool onlyPreDefinedSchedules)
        {
            lock (_lock)
            {
                return
                    (onlyPreDefinedSchedules
                        ? _synchEntitiesDbContext.ScheduleNames.Where(s => s.Default != "N").ToList()
                        : _synchEntitiesDbContext.ScheduleNames.ToList()) //get only pre-defined
                        .Select(sn => sn.ToSchedule()).Where(s => s != null).ToList();
            }
        }

        /// <summary>
        /// Reads the Schedules table, not ScheduleNames; each row's byte table is decoded into a
        /// ScheduleData through ScheduleToByteArrayConverter.FromArray.
        /// </summary>
        public ProfiledItemsCollection<ScheduleData> GetAllSchedules()
        {
            lock (_lock)
            {
                var result = new ProfiledItemsCollection<ScheduleData>();
                foreach (var schedules in _synchEntitiesDbContext.Schedules)
                {
                    var scheduleData =
                        new ScheduleData(schedules.Id)
                        {
                            Name = schedules.Name,
                            IsNamedProfile = schedules.IsNamed,
                        };

                    ScheduleToByteArrayConverter.FromArray(schedules.ScheduleTable, scheduleData);
                    result.Add(scheduleData);
                }
                return result;
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match in ScheduleNames.
        /// </summary>
        public bool CheckIfScheduleExists(string scheduleName)
        {
            lock (_lock) { return _synchEntitiesDbContext.ScheduleNames.Any(s => s.Name == scheduleName); }
        }

        /// <summary>
        /// Serializes with BinaryFormatter into memory; MemoryStream.ToArray still returns the
        /// bytes after Close, so the order of those two calls does not matter.
        /// </summary>
        private byte[] SerializeToByteArray(object item)
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, item);
                stream.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Inserts or updates a schedule and its triggers and returns the schedule id. An empty
        /// trigger list is only logged. A blank name throws ArgumentException before anything is
        /// locked or written.
        /// </summary>
        public long InsertOrUpdateSchedule(Schedule schedule)
        {
            long retValue = 0;
            if ((schedule.Triggers == null) || (schedule.Triggers.Count == 0))
            {
                _logger.Info($"warn: no triggers persistent in schedule id: {schedule.Id} profile id: {schedule.ProfileId}");
            }

            if (string.IsNullOrWhiteSpace(schedule.Name))
            {
                _logger.Warn($"Schedule name is: {schedule.Name} schedule id: {schedule.Id} schedule profileId: {schedule.ProfileId}");
                throw new ArgumentException("Schedule name is empty or whitespace");
            }

            lock (_lock)
            {
                // A schedule without an id but with the name of an existing row takes that row's
                // id, so saving by name updates the row instead of adding a duplicate.
                if (schedule.Id == null)
                {
                    var nameCheck = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.Name == schedule.Name);
                    if (nameCheck != null)
                    {
                        schedule.Id = nameCheck.ScheduleId;
                        retValue = nameCheck.ScheduleId;
                    }
                }

                ScheduleName name;
                // Update path: the row must exist or a plain Exception is thrown, its old trigger
                // rows are removed, and name and serialized schedule are replaced. The Default
                // code is not touched on update.
                if (schedule.Id != null)
                {
                    name = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.ScheduleId == schedule.Id);
                    if (name == null) { throw new Exception("Schedule name not found"); }

                    foreach (var t in _synchEntitiesDbContext.ScheduleTriggers
                                                             .Where(x => x.ScheduleId.Equals(name.ScheduleId)))
                    {
                        _synchEntitiesDbContext.ScheduleTriggers.Remove(t);
                    }

                    name.Name = schedule.Name;
                    name.SerializedSchedule = SerializeToByteArray(schedule);
                    retValue = name.ScheduleId;
                }
                else
                {
                    // Insert path: the schedule type, cast to char, becomes the one-letter Default
                    // code, and Save runs at once so the generated ScheduleId can be written back
                    // to schedule.Id.
                    name = new ScheduleName { Name = schedule.Name, Default = ((char)schedule.Type).ToString(), SerializedSchedule = SerializeToByteArray(schedule) };
                    _synchEntitiesDbContext.ScheduleNames.Add(name);
                    Save();
                    schedule.Id = name.ScheduleId;
                    retValue = name.ScheduleId;
                }

                // Each trigger is saved on its own so its generated TriggerId can be copied back
                // into trigger.Id; the serialized schedule was written before these ids existed.
                foreach (var trigger in schedule.Triggers)
                {
                    var scheduleTrigger = new ScheduleTriggers { Schedule = name, SerializedTrigger = SerializeToByteArray(trigger) };
                    _synchEntitiesDbContext.ScheduleTriggers.Add(scheduleTrigger);
                    Save();
                    trigger.Id = scheduleTrigger.TriggerId;
                }

                Save();
            }

            return retValue;
        }

        public IList<MultiDbTask> GetMultiDbTaskForScheduleId(long scheduleId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.MultiDbTasks
                    .Where(x => x.SchedulesId == scheduleId).ToList();
            }
        }

        /// <summary>
        /// A name that already exists throws instead of updating. Triggers are saved one by one,
        /// but their generated ids are not written back to the Trigger objects.
        /// </summary>
        public long AddSchedule(Schedule schedule)
        {
            if (string.IsNullOrWhiteSpace(schedule.Name)) { throw new ArgumentException("Schedule name is empty or whitespace"); }

            lock (_lock)
            {
                var nameCheck = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.Name == schedule.Name);
                if (nameCheck != null) { throw new Exception("Schedule with name = '" + schedule.Name + "' already exists"); }
                nameCheck = new ScheduleName { Name = schedule.Name, Default = ((char)schedule.Type).ToString(), SerializedSchedule = SerializeToByteArray(schedule) };
                _synchEntitiesDbContext.ScheduleNames.Add(nameCheck);
                Save();

                foreach (var trigger in schedule.Triggers)
                {
                    var scheduleTrigger = new ScheduleTriggers { Schedule = nameCheck, SerializedTrigger = SerializeToByteArray(trigger) };
                    _synchEntitiesDbContext.ScheduleTriggers.Add(scheduleTrigger);
                    Save();
                }
                Save();
                return nameCheck.ScheduleId;
            }
        }

        /// <summary>
        /// Requires an existing id, and an unknown id throws. The name and serialized schedule are
        /// replaced, every trigger row is swapped for the new set, and a single Save commits it
        /// all.
        /// </summary>
        public long EditSchedule(Schedule schedule)
        {
            if (schedule.Id == null) { throw new ArgumentException("Schedule Id is null"); }

            lock (_lock)
            {
                var contextName =
                    _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.ScheduleId == schedule.Id);
                if (contextName == null)
                {
                    throw new Exception($"Schedule with id = '{schedule.Id}' doesnt exist");
                }

                contextName.Name = schedule.Name;
                contextName.SerializedSchedule = SerializeToByteArray(schedule);
                // ToList materialises the trigger rows before any is removed, so the loop does not
                // enumerate a live query while changing the set.
                foreach (var t in _synchEntitiesDbContext.ScheduleTriggers.Where(x => x.ScheduleId.Equals(contextName.ScheduleId)).ToList())
                {
                    _synchEntitiesDbContext.ScheduleTriggers.Remove(t);
                }
                foreach (var trigger in schedule.Triggers)
                {
                    var scheduleTrigger = new ScheduleTriggers { Schedule = contextName, SerializedTrigger = SerializeToByteArray(trigger) };
                    _synchEntitiesDbContext.ScheduleTriggers.Add(scheduleTrigger);
                }
                Save();
                return contextName.ScheduleId;
            }
        }

        public void DeleteSchedule(long scheduleId)
        {
            lock (_lock)
            {
                var sch = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.ScheduleId == scheduleId);
                if (sch == null) { return; }

                // The replacement excludes the schedule being deleted, so deleting the only "F"
                // schedule leaves its roots with no schedule.
                var file = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.Default == "F" && s.ScheduleId != scheduleId);

                var database = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.Default == "D");

                // Roots that used the deleted schedule are moved to the default file schedule, or
                // left without a schedule when no other row has Default "F".
                foreach (var rootNode in _synchEntitiesDbContext.RootNodes)
                {
                    if (rootNode.IdSchedule == scheduleId)
                    {
                        rootNode.IdSchedule = file?.ScheduleId;
                    }
                }

                _synchEntitiesDbContext.ScheduleNames.Remove(sch);
                Save();
            }
        }

        /// <summary>
        /// Works on the Schedules table by ProfileId; a missing row is logged at Info level and
        /// nothing is saved.
        /// </summary>
        public void DeleteSingleSchedule(ScheduleData scheduleData)
        {
            lock (_lock)
            {
                var scheduleToDelete =
                    _synchEntitiesDbContext.Schedules.FirstOrDefault(x => x.Id == scheduleData.ProfileId);

                if (scheduleToDelete == null)
                {
                    _logger.Info($"Did not found schedule to delete with profileId = {scheduleData.ProfileId}");
                    return;
                }

                _synchEntitiesDbContext.Schedules.Remove(scheduleToDelete);
                Save();
            }
        }

        #endregion Schedules

        #region Triggers

        /// <summary>
        /// Checks ScheduleTriggers, the BinaryFormatter trigger table, not NewTriggers.
        /// </summary>
        public bool TriggerExists(long triggerId)
        {
            lock (_lock) { return _synchEntitiesDbContext.ScheduleTriggers.Any(t => t.TriggerId == triggerId); }
        }

        /// <summary>
        /// A missing trigger is logged and ignored; otherwise the row is removed and saved.
        /// </summary>
        public void DeleteTrigger(long triggerId)
        {
            lock (_lock)
            {
                var trig = _synchEntitiesDbContext.ScheduleTriggers.FirstOrDefault(t => t.TriggerId == triggerId);

                if (trig == null)
                {
                    _logger.Info($"Did not found trigger to delete with triggerId = {triggerId}");
                    return;
                }

                _synchEntitiesDbContext.ScheduleTriggers.Remove(trig);
                Save();
            }
        }

        /// <summary>
        /// Throws DBTriggerNotFoundException both for a missing row and for bytes that do not
        /// deserialize to a Trigger; the found trigger gets its Id from the row.
        /// </summary>
        public Trigger GetTriggerById(long triggerId)
        {
            lock (_lock)
            {
                var trig = _synchEntitiesDbContext.ScheduleTriggers.FirstOrDefault(t => t.TriggerId == triggerId);
                if (trig != null)
                {
                    var converted = DeserializeToTrigger(trig.SerializedTrigger);
                    if (converted != null)
                    {
                        converted.Id = triggerId;
                        return converted;
                    }
                }
            }
            throw new DBTriggerNotFoundException(triggerId);
        }

        /// <summary>
        /// One formatter instance, created with the object, is reused for every trigger read.
        /// </summary>
        private readonly BinaryFormatter _triggerDeserializer = new BinaryFormatter();

        /// <summary>
        /// The as cast turns an object of another type into null, which GetTriggerById then reports
        /// as not found.
        /// </summary>
        private Trigger DeserializeToTrigger(byte[] memObject)
        {
            using (var stream = new MemoryStream(memObject))
            {
                return _triggerDeserializer.Deserialize(stream) as Trigger;
            }
        }

        #endregion Triggers

        /// <summary>
        /// Roots at the path itself or below it, using the same separator rule as the file and
        /// folder subtree queries; ReplaceSubtreeRemotePaths renames them along with the files and
        /// folders.
        /// </summary>
        private IEnumerable<RootNode> GetSubtreeRoots(IBardVisualRemotePath remotePath)
        {
            string remotePathLike = remotePath.FullPath + "/";
            return _synchEntitiesDbContext.RootNodes
                .Where(x => x.RemotePath == remotePath.FullPath || x.RemotePath.StartsWith(remotePathLike));
        }

        // Files and folders are matched as the roots are: the path itself or what starts with it and
        // a separator, so "/a/b" does not pick up "/a/bc" nor a path that only holds "/a/b" further in.
        private IEnumerable<IbardFile> GetSubtreeFiles(IBardVisualRemotePath remotePath)
        {
            string remotePathLike = remotePath.FullPath + "/";
            return _synchEntitiesDbContext.Files.Where(f => f.RemotePath == remotePath.FullPath || f.RemotePath.StartsWith(remotePathLike));
        }

        /// <summary>
        /// The prefix comes from GetSubtreeLocalPathLike, so the separator is the one used by the
        /// path's own kind.
        /// </summary>
        private IEnumerable<IbardFile> GetSubtreeFiles(IBardLocalPath localPath)
        {
            string localPathLike = GetSubtreeLocalPathLike(localPath);
            lock (_lock) { return _synchEntitiesDbContext.Files.Where(f => f.LocalPath == localPath.FullPath || f.LocalPath.StartsWith(localPathLike)); }
        }

        private IEnumerable<IbardDirectory> GetSubtreeDirs(IBardVisualRemotePath remotePath)
        {
            string remotePathLike = remotePath.FullPath + "/";
            return _synchEntitiesDbContext.Directories.Where(d => d.RemotePath == remotePath.FullPath || d.RemotePath.StartsWith(remotePathLike));
        }

        private IEnumerable<IbardDirectory> GetSubtreeDirs(IBardLocalPath localPath)
        {
            string localPathLike = GetSubtreeLocalPathLike(localPath);
            lock (_lock) { return _synchEntitiesDbContext.Directories.Where(d => d.LocalPath == localPath.FullPath || d.LocalPath.StartsWith(localPathLike)); }
        }

        // What every local path below localPath starts with: a child's path less the child's name, so
        // it ends in the separator of the path's own kind ("C:\a\", "ftp://host/a/", and "C:\" for a drive).
        private static string GetSubtreeLocalPathLike(IBardLocalPath localPath)
        {
            // For "C:\a" the child is "C:\a\x"; dropping the final character removes the
            // one-letter name and leaves "C:\a\".
            string childPath = localPath.Combine("x").FullPath;
            return childPath.Substring(0, childPath.Length - 1);
        }

        /// <summary>
        /// AsEnumerable moves this test into memory: every file row of the subtree is loaded, and
        /// those with a LastTransferStatus value other than 0 are kept.
        /// </summary>
        private IEnumerable<IbardFile> GetSubtreeModifiedFiles(IBardVisualRemotePath remotePath)
            => GetSubtreeFiles(remotePath).AsEnumerable().Where(f => f.LastTransferStatus != 0);

        private IEnumerable<IbardFile> GetSubtreeModifiedFiles(IBardLocalPath localPath)
            => GetSubtreeFiles(localPath).AsEnumerable().Where(f => f.LastTransferStatus != 0);

        /// <summary>
        /// Folders of the subtree whose IsModified is true.
        /// </summary>
        private IEnumerable<IbardDirectory> GetSubtreeModifiedDirs(IBardVisualRemotePath remotePath)
            => GetSubtreeDirs(remotePath).Where(d => d.IsModified);

        private IEnumerable<IbardDirectory> GetSubtreeModifiedDirs(IBardLocalPath localPath)
            => GetSubtreeDirs(localPath).Where(d => d.IsModified);





        /// <summary>
        /// Resolves the element, and the root only if the element itself is registered as a root,
        /// before handing both to the private overload.
        /// </summary>
        public void RemoveFromSynchronization(IBardLocalPath localPath)
        {
            RemoveFromSynchronization(GetElementDataByLocalPath(localPath), GetRoot(localPath));
        }

        public void RemoveFromSynchronization(IBardVisualRemotePath remotePath)
        {
            RemoveFromSynchronization(GetElementDataByRemotePath(remotePath), GetRoot(remotePath));
        }

        /// <summary>
        /// Removes an element from synchronization. Its own row and any chain of empty Ignored
        /// parents are deleted. A removed root also loses its RootNode, and a non-root element may
        /// be re-added as an Ignored row.
        /// </summary>
        private void RemoveFromSynchronization(IMutableSynchronizedElement element, ISynchronizationRoot rootElement)
        {
            lock (_lock)
            {
                // The parent is captured before deletion because the empty-parent cleanup starts
                // from it.
                var parent = element.Parent;
                element.Status = SynchronizationStatus.Ignored;
                DeleteElement(element.LocalPath);
                // Counts the empty Ignored folders removed above the element, walking upward until
                // one has children or another status.
                var dels = ClearIgnoredParentsWithNoChild(parent);

                if (rootElement == null)
                {
                    // For a non-root element, no parent removal means the element is re-added
                    // under the same parent, now with Ignored status, so the path stays recorded
                    // as excluded. When parents were removed, it is not re-added.
                    if (dels == 0) { AddElement(element, parent); }
                }
                else
                {
                    // Only a RootNode entity can be removed from the context; any other
                    // implementation is logged and left in place.
                    if (rootElement is RootNode l)
                    {
                        _synchEntitiesDbContext.RootNodes.Remove(l);
                    }
                    else
                    {
                        _logger.Warn($"Could not cast rootElement IdSchedule: {rootElement.IdSchedule} RemoteId: {rootElement.RemoteId} as RootNode");
                    }
                }
                Save();
            }
        }

        #region REMOVE DATABASE BACKUP
        /// <summary>
        /// Deletes by local Id; an unknown id is ignored without saving.
        /// </summary>
        public void RemoveDbBackup(long id)
        {
            lock (_lock)
            {
                var backupTask = _synchEntitiesDbContext.BackupTasks.FirstOrDefault(task => task.Id == id);

                if (backupTask != null)
                {
                    _synchEntitiesDbContext.BackupTasks.Remove(backupTask);
                    Save();
                }
            }
        }

        /// <summary>
        /// Matches the server-side id, not the local row id.
        /// </summary>
        public bool DbTaskExist(long remoteBackupTaskId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTasks
                           .FirstOrDefault(x => x.BackupInfoIdOnServer == remoteBackupTaskId) != null;
            }
        }

        /// <summary>
        /// Looks up by local Id; null when missing.
        /// </summary>
        public BackupTasks GetBackupTask(long localBackupId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTasks
                    .FirstOrDefault(x => x.Id == localBackupId);
            }
        }
        #endregion // !REMOVE DATABASE BACKUP

        /// <summary>
        /// Deletes each empty Ignored folder starting at dir and moving up through its parents, and
        /// returns how many were removed; removals stay pending until the caller saves.
        /// </summary>
        private int ClearIgnoredParentsWithNoChild(IMutableSynchronizedFolder dir)
        {
            lock (_lock)
            {
                var deletions = 0;
                while ((dir != null) && !dir.Children.Any() && (dir.Status == SynchronizationStatus.Ignored))
                {
                    var par = dir.Parent;
                    _synchEntitiesDbContext.Directories.Remove(dir as IbardDirectory);
                    deletions++;
                    dir = par;
                }

                return deletions;
            }
        }

        /// <summary>
        /// Refuses to register a new root inside an existing root's tree, then adds the top element
        /// with no parent and the RootNode row, and commits both in one Save.
        /// </summary>
        public void AddToSynchronizationAsRoot(IBardLocalPath path, IBardVisualRemotePath remotePath,
            LocalElementStatus localStatus, RemoteFileDescription remoteFileDescription, bool forceVSS,
            LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, long? scheduleId,
            int? credentialsId, bool twoWaySync)
        {
            lock (_lock)
            {
                var nearestRootNodePath = Paths.GetNearestRootNodePaths(GetSynchronizationRootElements(), path);
                var newPath = new Paths(path, remotePath);
                // The nearest existing root is found by local path; when the new pair of paths is
                // a valid child of it, an InvalidOperationException is thrown.
                if (nearestRootNodePath != null && newPath.IsValidChildOf(nearestRootNodePath))
                {
                    throw new InvalidOperationException("Root synchronization addition expected, non-root required found");
                }

                AddNewElement(path, remotePath, localStatus, null, modificationTime, databaseId, transferStatus);
                AddRoot(path, remotePath, remoteFileDescription, forceVSS, databaseId, scheduleId, credentialsId, twoWaySync,
                    _userSid);
                Save();
            }
        }

        /// <summary>
        /// Adds one element under its nearest root, first creating any missing folders between that
        /// root and the element.
        /// </summary>
        public void AddToSynchronizationAsNonRoot(IBardLocalPath path, LocalElementStatus localStatus,
            LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId)
        {
            lock (_lock)
            {
                var nearestRootNodePath = Paths.GetNearestRootNodePaths(GetSynchronizationRootElements(), path);
                var pathsBetwRootNodeAndElement = Paths.FoldersBetween(nearestRootNodePath.LocalPath, path);
                var localRootNode = GetFolder(nearestRootNodePath.LocalPath);
                // AddFolders returns the deepest folder on the way to the element, reusing folders
                // that already exist, and Save runs first so these folders are stored before the
                // element refers to them.
                var parent = AddFolders(localRootNode, pathsBetwRootNodeAndElement);
                Save();
                // The element gets an empty remote path here; only its local path is filled.
                AddNewElement(path, new IBardVisualRemotePath(), localStatus, parent,
                    modificationTime, databaseId, transferStatus);

                Save();
            }
        }

        /// <summary>
        /// Adds many elements at once and links them in memory. Parents are matched by local path
        /// among the new folders and the given existing directories, so the order of elements in
        /// the input does not matter.
        /// </summary>
        public void AddToSynchronizationAsNonRoot(ICollection<NonRootElement> elements,
            ICollection<ISynchronizedElement> directoriesInDatabase)
        {
            lock (_lock)
            {
                // Entities are built first without parents. Each starts as Synchronized with
                // revision 0 and no database id, and elements that are neither files nor
                // directories are dropped.
                var unready = new List<IMutableSynchronizedElement>(elements.Count);
                foreach (var item in elements)
                {
                    if (item.LocalElementStatus == LocalElementStatus.LocalFile)
                    {
                        var file = new IbardFile();
                        UpdateElement(file, null, item.LocalPath, item.RemotePath, item.ModificationDate,
                            item.LastTransferStatus, SynchronizationStatus.Synchronized, 0, null);
                        unready.Add(file);
                    }
                    else if (item.LocalElementStatus == LocalElementStatus.LocalDirectory)
                    {
                        var dir = new IbardDirectory();
                        UpdateElement(dir, null, item.LocalPath, item.RemotePath, item.ModificationDate,
                            item.LastTransferStatus, SynchronizationStatus.Synchronized, 0, null);
                        unready.Add(dir);
                    }
                }

                var onlyDirs = unready.Where(x => x is IbardDirectory).ToList();
                // Union merges the new folders with the folders already in the database so that a
                // new element can hang under either.
                onlyDirs = onlyDirs.Union(directoriesInDatabase.Select(x => x as IbardDirectory)).ToList();

                foreach (var item in unready)
                {
                    var pp = item.LocalPath.GetParent();
                    // The parent is the folder whose LocalPath equals the item's parent path; with
                    // no match the item is stored with a null parent and a warning is logged.
                    item.Parent = onlyDirs.FirstOrDefault(x => x.LocalPath == pp) as IbardDirectory;

                    if (item.Parent == null)
                    {
                        var type = item is IbardFile ? "file" : "directory";
                        _logger.Warn($"Setting parent to null for {type} with local path: {item.LocalPath} remote path: {item.RemotePath}");
                    }

                    if (item is IbardFile file)
                    {
                        _synchEntitiesDbContext.Files.Add(file);
                    }
                    else if (item is IbardDirectory dir)
                    {
                        _synchEntitiesDbContext.Directories.Add(dir);
                    }
                    else
                    {
                        _logger.Warn($"Tried to save object of type {item?.GetType()}");
                    }
                }

                // One Save writes the whole batch.
                Save();
            }
        }

        /// <summary>
        /// Rewrites remote paths of the whole subtree and of the roots within it; local paths are
        /// untouched.
        /// </summary>
        public void UpdateSubtreeRemotePaths(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath)
        {
            lock (_lock)
            {
                ReplaceSubtreeRemotePaths(oldRemotePath, newRemotePath);
                Save();
            }
        }

        /// <summary>
        /// Performs the same remote-only rewrite as UpdateSubtreeRemotePaths.
        /// </summary>
        public void RenameUnsynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath)
        {
            lock (_lock)
            {
                ReplaceSubtreeRemotePaths(oldRemotePath, newRemotePath);
                Save();
            }
        }

        /// <summary>
        /// Moves or renames a stored element and its subtree in both path spaces. Nothing happens
        /// when both new paths equal the current ones.
        /// </summary>
        public void RenameSynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath,
            IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath)
        {
            lock (_lock)
            {
                var element = GetElementDataByLocalPath(oldLocalPath);
                if (element.RemotePath.Equals(newRemotePath) && element.LocalPath.Equals(newLocalPath))
                { return; }

                // Looks for a root that would contain the new remote path. When one exists, the
                // move must be a valid child of it or WrongRemotePathException is thrown, and the
                // missing folders in between are created.
                var pathsBetwRootNodeAndElement = Paths.GetAncestorRootNodePaths(GetSynchronizationRootElements(), newRemotePath);
                var newPath = new Paths(newLocalPath, newRemotePath);
                IbardDirectory parent = null;
                if (pathsBetwRootNodeAndElement != null)
                {
                    if (!newPath.IsValidChildOf(pathsBetwRootNodeAndElement))
                    {
                        throw new WrongRemotePathException(newRemotePath,
                            "This element can not be moved to given location. It does not belong there!");
                    }
                    var ancDirs = Paths.FoldersBetween(pathsBetwRootNodeAndElement, newPath);
                    var nrNode = GetFolder(pathsBetwRootNodeAndElement.LocalPath);
                    parent = AddFolders(nrNode, ancDirs);
                    // Clearing newPath tells RenameElement that the element now sits inside a root
                    // and is not itself a root to re-register.
                    newPath = null;
                }

                // With no enclosing root, parent stays null and newPath is passed on, so the
                // element is treated as a top-level root.
                RenameElement(element, parent, newRemotePath, newLocalPath, newPath);
                Save();
            }
        }

        /// <summary>
        /// Updates one element and its subtree to new paths and, for a top-level root, re-registers
        /// the root under them.
        /// </summary>
        private void RenameElement(IMutableSynchronizedElement element, IbardDirectory parent,
            IBardVisualRemotePath newRemotePath, IBardLocalPath newLocalPath, Paths newRootPaths)
        {
            var dbRootNode = GetRootForReferenceUpdate(element.LocalPath);
            // Only a top-level element with new root paths and an existing RootNode gets
            // re-registered. The old node is removed and a new one is added with the new paths and
            // every setting copied from the old node.
            if (element.Parent == null && newRootPaths != null && dbRootNode != null)
            {
                var node = new RootNode(_userContext)
                {
                    LocalPath = newRootPaths.LocalPath.FullPath,
                    RemotePath = newRootPaths.RemotePath.FullPath,
                    IdSchedule = dbRootNode.IdSchedule,
                    IdFilter = dbRootNode.IdFilter,
                    ForceVss = dbRootNode.ForceVss,
                    Encrypt = dbRootNode.Encrypt,
                    Compress = dbRootNode.Compress,
                    DatabaseID = dbRootNode.DatabaseID,
                    Credentials = dbRootNode.Credentials,
                    TwoWaySync = dbRootNode.TwoWaySync,
                    UserSid = dbRootNode.UserSid,
                    ForceHashsumRecalculation = dbRootNode.ForceHashsumRecalculation,
                    Port = dbRootNode.Port
                };
                _synchEntitiesDbContext.RootNodes.Remove(dbRootNode);
                _synchEntitiesDbContext.RootNodes.Add(node);
            }

            var oldRemotePath = element.RemotePath;
            var oldLocalPath = element.LocalPath;
            // The element itself lies in its own subtree, so its paths are already rewritten here;
            // the next lines also set its parent and store the exact new path objects.
            ReplaceSubtreeRemoteAndLocalPaths(oldRemotePath, newRemotePath, oldLocalPath, newLocalPath);
            element.Parent = parent;
            element.LocalPath = newLocalPath;
            element.RemotePath = newRemotePath;
        }

        /// <summary>
        /// Rewrites the remote paths of files, folders and roots under the old path. The bare
        /// remote prefix is rejected with WrongRemotePathException, so the whole tree can never be
        /// renamed at once.
        /// </summary>
        private void ReplaceSubtreeRemotePaths(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath)
        {
            if (oldRemotePath.FullPath == IBardVisualRemotePath.FullPrefix)
            { throw new WrongRemotePathException(newRemotePath, "Updating remote path prefix to other path is forbidden!"); }

            string fromRemotePath = oldRemotePath.FullPath;
            string toRemotePath = newRemotePath.FullPath;

            foreach (var file in GetSubtreeFiles(oldRemotePath))
            {
                // Only the leading old path is swapped: renaming "/a" to "/z" turns "/a/b/a" into
                // "/z/b/a".
                file.RemotePath = ReplaceLeadingPath(file.RemotePath, fromRemotePath, toRemotePath);
            }

            foreach (var dir in GetSubtreeDirs(oldRemotePath))
            {
                dir.RemotePath = ReplaceLeadingPath(dir.RemotePath, fromRemotePath, toRemotePath);
            }

            foreach (var root in GetSubtreeRoots(oldRemotePath))
            {
                root.RemotePath = ReplaceLeadingPath(root.RemotePath, fromRemotePath, toRemotePath);
            }
        }

        /// <summary>
        /// Like ReplaceSubtreeRemotePaths, but it also rewrites local paths and leaves root nodes
        /// alone; RenameElement handles the root separately.
        /// </summary>
        private void ReplaceSubtreeRemoteAndLocalPaths(IBardVisualRemotePath oldRemotePath,
            IBardVisualRemotePath newRemotePath, IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath)
        {
            if (oldRemotePath.FullPath == IBardVisualRemotePath.FullPrefix)
            { throw new WrongRemotePathException(newRemotePath, "Updating remote path prefix to other path is forbidden!"); }

            string fromRemotePath = oldRemotePath.FullPath;
            string toRemotePath = newRemotePath.FullPath;

            foreach (var file in GetSubtreeFiles(oldRemotePath))
            {
                file.RemotePath = ReplaceLeadingPath(file.RemotePath, fromRemotePath, toRemotePath);
                // The local path is rewritten the same way. Rows matched by their remote path get
                // their local path changed only where it starts with the old local text.
                file.LocalPath = ReplaceLeadingPath(file.LocalPath, oldLocalPath.FullPath, newLocalPath.FullPath);
            }

            foreach (var dir in GetSubtreeDirs(oldRemotePath))
            {
                dir.RemotePath = ReplaceLeadingPath(dir.RemotePath, fromRemotePath, toRemotePath);
                dir.LocalPath = ReplaceLeadingPath(dir.LocalPath, oldLocalPath.FullPath, newLocalPath.FullPath);
            }
        }

        /// <summary>
        /// Ordinal prefix replace: with path "/a/b", from "/a" and to "/z", the result is "/z" +
        /// "/b" = "/z/b"; a path that does not start with fromPath comes back unchanged.
        /// </summary>
        private static string ReplaceLeadingPath(string path, string fromPath, string toPath)
            => path.StartsWith(fromPath, StringComparison.Ordinal) ? toPath + path.Substring(fromPath.Length) : path;

        /// <summary>
        /// Switches an Ignored element back to Synchronized with the new date and transfer status.
        /// Any other status throws WrongStatusException.
        /// </summary>
        public void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, LastTransferStatus transferStatus,
            DateTime modificationTime)
        {
            lock (_lock)
            {
                var element = GetElement(path);

                if (element.Status != SynchronizationStatus.Ignored)
                {
                    throw new WrongStatusException(element.Status, "Element is already synchronized!");
                }

                element.Status = SynchronizationStatus.Synchronized;
                element.ModificationDate = modificationTime;
                element.LastTransferStatus = transferStatus;
                Save();
            }
        }

        /// <summary>
        /// Creates the folders between a root and an element. It reuses the deepest one already
        /// stored and returns the deepest folder in the chain, which becomes the element's parent.
        /// </summary>
        private IbardDirectory AddFolders(IbardDirectory firstParent, LinkedList<Paths> foldersBetweenRootNode)
        {
            lock (_lock)
            {
                SynchronizationStatus status = SynchronizationStatus.Synchronized;
                IbardDirectory lastNotNullDir = null;
                // Searches backwards from the deepest folder for the first one that already
                // exists. For [A, A/B, A/B/C] with only A/B stored, the search stops at A/B.
                var node = foldersBetweenRootNode.Last;
                for (; node != null;)
                {
                    var v = GetFolder(node.Value.LocalPath);
                    if (v != null)
                    {
                        lastNotNullDir = v;
                        break;
                    }
                    node = node.Previous;
                }

                // When a stored folder was found, the new folders inherit its translated status
                // and creation starts right after it; in the example only A/B/C is created, under
                // A/B.
                if (node != null)
                {
                    status = lastNotNullDir.Status.TranslateStatus();
                    node = node.Next;
                }
                else
                {
                    // When none exists, every folder is created under firstParent with
                    // Synchronized status.
                    lastNotNullDir = firstParent;
                    node = foldersBetweenRootNode.First;
                }

                // Each folder created becomes the parent of the next, so the returned value is the
                // deepest folder; if every folder already exists, the loop is skipped and the
                // deepest existing one is returned.
                while (node != null)
                {
                    var paths = node.Value;
                    lastNotNullDir = AddFolder(lastNotNullDir, paths.LocalPath, paths.RemotePath, DateTime.MinValue,
                        LastTransferStatus.Initial, status, 0, null);
                    node = node.Next;
                }


                return lastNotNullDir;
            }
        }


        /// <summary>
        /// Same algorithm for a chain of local paths only; created folders get no remote path.
        /// </summary>
        private IbardDirectory AddFolders(IbardDirectory firstParent,
           LinkedList<IBardLocalPath> foldersBetweenRootNode)
        {
            lock (_lock)
            {
                SynchronizationStatus status = SynchronizationStatus.Synchronized;
                IbardDirectory lastNotNullDir = null;
                var node = foldersBetweenRootNode.Last;
                for (; node != null;)
                {
                    var v = GetFolder(node.Value);
                    if (v != null)
                    {
                        lastNotNullDir = v;
                        break;
                    }
                    node = node.Previous;
                }

                if (node != null)
                {
                    status = lastNotNullDir.Status.TranslateStatus();
                    node = node.Next;
                }
                else
                {
                    lastNotNullDir = firstParent;
                    node = foldersBetweenRootNode.First;
                }

                while (node != null)
                {
                    var paths = node.Value;
                    lastNotNullDir = AddFolder(lastNotNullDir, paths, null, DateTime.MinValue,
                        LastTransferStatus.Initial, status, 0, null);
                    node = node.Next;
                }


                return lastNotNullDir;
            }
        }

        #region USN Journal Methods

        /// <summary>
        /// Built from the cached dictionary, so it reflects the database as of the last Save or
        /// first load; the stored signed JournalId is cast back to ulong.
        /// </summary>
        public ICollection<USNJournalTrackingData> GetAllUSNTrackingData()
        {
            lock (_lock)
            {
                return TrackedUsnJournalDict.Select(
                        x => new USNJournalTrackingData(x.Value.ID, IBardVisualRemotePath.Wrap(x.Value.SynchronizationRoot), (ulong)x.Value.JournalId, x.Value.NextUsnrecord))
                    .ToList();
            }
        }

        /// <summary>
        /// The journal id is stored as a signed long. Save generates the row ID and refreshes the
        /// cache, and the ID is then copied into trackingData.Id.
        /// </summary>
        public void AddUSNTrackingData(USNJournalTrackingData trackingData)
        {
            lock (_lock)
            {
                var newItem = new TrackedUsnjournals()
                {
                    SynchronizationRoot = trackingData.SynchronizationRoot.FullPath,
                    JournalId = (long)trackingData.JournalID,
                    NextUsnrecord = trackingData.NextUSNRecord
                };
                _synchEntitiesDbContext.TrackedUSNJournals.Add(newItem);
                Save();

                trackingData.Id = newItem.ID;
            }
        }

        public void UpdateUSNTrackingData(USNJournalTrackingData trackingData)
        {
            lock (_lock)
            {
                // An unknown id is ignored. Reading the property first ensures the cache is loaded
                // before the field is indexed.
                if (!TrackedUsnJournalDict.ContainsKey(trackingData.Id))
                {
                    return;
                }
                var itemToUpdate = _trackedUsnJournalsDict[trackingData.Id];

                itemToUpdate.JournalId = (long)trackingData.JournalID;
                itemToUpdate.NextUsnrecord = trackingData.NextUSNRecord;
                Save();
            }
        }
        #endregion // !USN Journal Methods


        #region working copies CRUD
        /// <summary>
        /// Guid columns are stored as byte arrays and rebuilt with new Guid(byte[]), which needs
        /// exactly 16 bytes per column.
        /// </summary>
        public ICollection<WorkingCopyData> GetAllWorkingCopies()
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.WorkingCopies.Select(
                            w =>
                                new WorkingCopyData(w.Id, new Guid(w.CopyGuid), w.CopyHashsum, w.OriginalPath,
                                    new Guid(w.UnderlyingSnapshot), w.CreationTime, new Guid(w.TransferGroup))).ToList();
            }
        }

        /// <summary>
        /// Only the hashsum is updated; other fields of the working copy are left as stored, and an
        /// unknown id is ignored.
        /// </summary>
        public void UpdateWorkingCopy(WorkingCopyData workingCopy)
        {
            lock (_lock)
            {
                var data = _synchEntitiesDbContext.WorkingCopies.FirstOrDefault(x => x.Id == workingCopy.Id);
                if (data == null) { return; }
                data.CopyHashsum = workingCopy.CopyHashSum;
                Save();
            }
        }

        /// <summary>
        /// An unknown id is logged at Info level and nothing is saved.
        /// </summary>
        public void DeleteSingleWorkingCopy(WorkingCopyData workingCopy)
        {
            lock (_lock)
            {
                var workingCopyToDelete =
                    _synchEntitiesDbContext.WorkingCopies.FirstOrDefault(x => x.Id == workingCopy.Id);
                if (workingCopyToDelete == null)
                {
                    _logger.Info(
                        $"Deleting working copy: Can not find working copy with id = {workingCopy.Id}");
                    return;
                }

                _synchEntitiesDbContext.WorkingCopies.Remove(workingCopyToDelete);
                Save();
            }
        }

        #endregion working copies CRUD

        #region Credentials CRUD

        public ICollection<CredentialsData> GetAllCredentials()
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.Credentials.Select(
                            c =>
                                new CredentialsData(c.Id, c.Credentials1)).ToList();
            }
        }

        /// <summary>
        /// Save generates the credentials Id, which is copied into the data object returned.
        /// </summary>
        public CredentialsData InsertCredentials(CredentialsData data)
        {
            lock (_lock)
            {
                var credentials = new Credentials
                { Credentials1 = data.Credentials };
                _synchEntitiesDbContext.Credentials.Add(credentials);

                Save();

                data.Id = credentials.Id;
                return data;
            }
        }

        /// <summary>
        /// An unknown id is ignored without saving.
        /// </summary>
        public void UpdateCredentials(CredentialsData data)
        {
            lock (_lock)
            {
                var record =
                    _synchEntitiesDbContext.Credentials.FirstOrDefault(x => x.Id == data.Id);
                if (record == null) { return; }
                record.Credentials1 = data.Credentials;
                Save();
            }
        }

        public void DeleteCredentials(CredentialsData credentialsData)
        {
            lock (_lock)
            {
                var record =
                    _synchEntitiesDbContext.Credentials.FirstOrDefault(c => c.Id == credentialsData.Id);
                _synchEntitiesDbContext.Credentials.Remove(record);
                Save();
            }
        }

        #endregion Credentials CRUD

        #region IBackupOccurrence CRUD

        public ICollection<SnapshotData> GetAllSnapshots()
        {
            lock (_lock)
            {
                return
                    _synchEntitiesDbContext.Snapshots.Select(
                            s => new SnapshotData(s.Id, new Guid(s.SnapshotGuid), s.CreationTime)).ToList();
            }
        }

        /// <summary>
        /// The Guid is stored as its 16-byte array; the generated Id is read from the entry after
        /// Save.
        /// </summary>
        public void AddSnapshot(SnapshotData snapshotData)
        {
            lock (_lock)
            {
                var snapshot = new Snapshots { SnapshotGuid = snapshotData.SnapshotGuid.ToByteArray(), CreationTime = snapshotData.CreationTime };
                var newItem = _synchEntitiesDbContext.Snapshots.Add(snapshot);
                Save();
                snapshotData.Id = newItem.Entity.Id;
            }
        }

        public void DeleteSingleSnapshot(SnapshotData snapshot)
        {
            lock (_lock)
            {
                var snapshotToDelete = _synchEntitiesDbContext.Snapshots.FirstOrDefault(x => x.Id == snapshot.Id);
                if (snapshotToDelete == null)
                {
                    _logger.Warn($"delete snapshot - can not find snapshot with id: {snapshot.Id}");
                    return;
                }

                _synchEntitiesDbContext.Snapshots.Remove(snapshotToDelete);
                Save();
            }
        }

        public ICollection<SnapshotUsageData> GetAllSnapshotUsages()
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.SnapshotUsages.Select(
                    s => new SnapshotUsageData(s.Id, s.SnapshotId, new Guid(s.TransferGroupGuid))).ToList();
            }
        }

        /// <summary>
        /// A missing snapshot is only logged; the usage row is still inserted with no snapshot
        /// attached, and its generated Id copied back.
        /// </summary>
        public void AddSnapshotUsage(SnapshotUsageData snapshotUsage)
        {
            lock (_lock)
            {
                var snapshot = _synchEntitiesDbContext.Snapshots.FirstOrDefault(s => s.Id == snapshotUsage.SnapshotId);
                if (snapshot == null)
                {
                    _logger.Warn($"Inserting snapshot usage: snapshot usage id: {snapshotUsage.Id}. Did not found snapshot with snapshotId: {snapshotUsage.SnapshotId}");
                }

                var snapshotUsageDB = new SnapshotUsages { TransferGroupGuid = snapshotUsage.TransferGroupGuid.ToByteArray(), Snapshot = snapshot };

                _synchEntitiesDbContext.SnapshotUsages.Add(snapshotUsageDB);
                Save();

                snapshotUsage.Id = snapshotUsageDB.Id;
            }
        }

        /// <summary>
        /// A missing usage is logged at Info level and nothing is saved.
        /// </summary>
        public void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage)
        {
            lock (_lock)
            {
                var snapshotUsageToDelete =
                    _synchEntitiesDbContext.SnapshotUsages.FirstOrDefault(x => x.Id == snapshotUsage.Id);

                if (snapshotUsageToDelete == null)
                {
                    _logger.Info(
                        $"Removing snapshot usage: Can not find snapshot usage with id = {snapshotUsage.Id}");
                    return;
                }

                _synchEntitiesDbContext.SnapshotUsages.Remove(snapshotUsageToDelete);

                Save();
            }
        }
        #endregion // !IBackupOccurrence CRUD


        #region DeferredSynchronizations methods
        // The model has no DeferredSynchronizations set: the migration AddLocalBackupPath dropped its
        // table, so these calls fail once they reach the database.

        public ICollection<DeferredSynchronizationData> GetAllDeferredSynchronizations()
        {
            lock (_lock)
            {
                var result = new List<DeferredSynchronizationData>();
                // The rows are read through the generic Set, and each remote path string is
                // wrapped back into an IBardVisualRemotePath.
                foreach (var record in _synchEntitiesDbContext.Set<DeferredSynchronizations>())
                {
                    long id = record.Id;
                    IBardVisualRemotePath remotePath = IBardVisualRemotePath.Wrap(record.RemotePath);
                    result.Add(new DeferredSynchronizationData(id, remotePath));
                }
                return result;
            }
        }

        public void DeleteDeferredSynchronization(DeferredSynchronizationData deferredData)
        {
            lock (_lock)
            {
                var deferredSynchronizationToDelete =
                   _synchEntitiesDbContext.Set<DeferredSynchronizations>().FirstOrDefault(x => x.Id == deferredData.Id);
                if (deferredSynchronizationToDelete == null)
                {
                    _logger.Info(
                        $"Deleting deferred synchronization: Can not find deferred synchronization with id = {deferredData.Id}");
                    return;
                }

                _synchEntitiesDbContext.Set<DeferredSynchronizations>().Remove(deferredSynchronizationToDelete);
                Save();
            }
        }

        public bool DefferedSynchronizationsExists(IBardVisualRemotePath remotePath)
        {
            lock (_lock) { return _synchEntitiesDbContext.Set<DeferredSynchronizations>().Any(d => d.RemotePath == remotePath.FullPath); }
        }
        #endregion // !DeferredSynchronizations methods

        /// <summary>
        /// Only files carry a hashsum here; a folder or unknown path is ignored.
        /// </summary>
        public void UpdateHashsum(IBardPath path, string hashsum)
        {
            lock (_lock)
            {
                var file = GetFile(path);
                if (file == null) { return; }
                file.HashSum = hashsum;
                Save();
            }
        }

        #region BackupHistory and backup occurrences

        /// <summary>
        /// Keeps one occurrence row per transfer-group guid. Each enum is stored as a one-character
        /// string from its char value, and DetailedStatus as an int.
        /// </summary>
        public void InsertOrUpdateBackupOccurence(TransferGroupStatus status, TransferGroupOutcome outcome, string guid,
            long backupId, TransferGroupType type, TransferGroupDetailedStatus detailedStatus, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId)
        {
            lock (_lock)
            {
                var backupOccurenceToUpdate =
                    _synchEntitiesDbContext.BackupTaskOccurences.FirstOrDefault(a => Equals(a.BackupGuid, guid));

                if (backupOccurenceToUpdate == null)
                {
                    // A new row starts now and must link to an existing multi-database occurrence;
                    // Single throws when that local id has no row.
                    _synchEntitiesDbContext.BackupTaskOccurences.Add(new BackupTaskOccurences
                    {
                        BackupGuid = guid,
                        BackupId = backupId,
                        StartTime = DateTime.Now,
                        Status = ((char)status).ToString(),
                        Outcome = ((char)outcome).ToString(),
                        BackupType = ((char)type).ToString(),
                        DetailedStatus = (int)detailedStatus,
                        MultiDbTaskOccurrence = _synchEntitiesDbContext.MultiDbTaskOccurrences
                            .Single(x => x.Id == multiDbTaskRemoteId.MultiDbBackupTaskOccurrenceLocalId)
                    });
                }
                else
                {
                    backupOccurenceToUpdate.Status = ((char)status).ToString();
                    backupOccurenceToUpdate.Outcome = ((char)outcome).ToString();
                    backupOccurenceToUpdate.DetailedStatus = (int)detailedStatus;
                    // EndTime is set only once the outcome is no longer None, so it marks
                    // completion.
                    if (outcome != TransferGroupOutcome.None)
                    {
                        backupOccurenceToUpdate.EndTime = DateTime.Now;
                    }
                }
                Save();
            }
        }

        /// <summary>
        /// Overwrites every field of the occurrence found by guid, including the guid itself; a
        /// missing row is ignored. StartTime and EndTime are read with .Value, so both must be set
        /// on the input.
        /// </summary>
        public void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence)
        {
            lock (_lock)
            {
                var backupOccurenceToUpdate =
                    _synchEntitiesDbContext.BackupTaskOccurences.FirstOrDefault(x =>
                        x.BackupGuid.ToString() == guid);

                if (backupOccurenceToUpdate == null)
                {
                    return;
                }

                backupOccurenceToUpdate.StartTime = backupOccurence.StartTime.Value;
                backupOccurenceToUpdate.BackupGuid = backupOccurence.Guid;
                backupOccurenceToUpdate.BackupType = ((char)backupOccurence.Type).ToString();
                backupOccurenceToUpdate.EndTime = backupOccurence.EndTime.Value;
                backupOccurenceToUpdate.Status = ((char)backupOccurence.Status).ToString();
                backupOccurenceToUpdate.Outcome = ((char)backupOccurence.Outcome).ToString();
                backupOccurenceToUpdate.DetailedStatus = (int)backupOccurence.DetailedStatus;
                Save();
            }
        }

        /// <summary>
        /// Creates new instance of type IBackupOccurence from an instance of type BackupTaskOccurences.
        /// </summary>
        /// <param name="bo">Back up occurence from database. Can be single value or null.</param>
        /// <returns>Returns null if bo is null.</returns>
        private IBackupOccurence CreateBackupOccurence(BackupTaskOccurences bo)
        {
            // Turns the stored single-character codes back into enums, rejecting any code that is
            // not a defined value. Status "A" has char code 65, so TransferGroupStatus must define
            // 65 for it to pass.
            if (bo == null)
            {
                return null;
            }
            if (!Enum.IsDefined(typeof(TransferGroupStatus), (int)bo.Status[0]))
            { throw new ArgumentException("TransferGroupStatus option not recognized."); }
            if (!Enum.IsDefined(typeof(TransferGroupOutcome), (int)bo.Outcome[0]))
            { throw new ArgumentException("TransferGroupOutcome option not recognized."); }
            if (!Enum.IsDefined(typeof(TransferGroupType), (int)bo.BackupType[0]))
            { throw new ArgumentException("TransferGroupType option not recognized."); }
            if (!Enum.IsDefined(typeof(TransferGroupDetailedStatus), bo.DetailedStatus))
            { throw new ArgumentException("TransferGroupDetailedStatus option not recognized."); }

            TransferGroupStatus outputStatus = ((TransferGroupStatus)bo.Status[0]);
            TransferGroupOutcome outputOutcome = ((TransferGroupOutcome)bo.Outcome[0]);
            TransferGroupType outputType = ((TransferGroupType)bo.BackupType[0]);
            TransferGroupDetailedStatus outputStatusDetailed = ((TransferGroupDetailedStatus)bo.DetailedStatus);
            DateTime outputStartTime = bo.StartTime;
            DateTime outputEndTime = bo.EndTime;

            return new BackupOccurence(bo.BackupId, bo.BackupGuid, outputStatus, outputOutcome,
                outputType, outputStatusDetailed, outputStartTime, outputEndTime);
        }


        public IEnumerable<IBackupOccurence> GetBackupHistoryByBackupId(long backupId)
        {
            lock (_lock)
            {
                // Keeps occurrences that ended within the last calendar month; the rows are
                // materialised before conversion and sorted newest first by EndTime.
                var date = DateTime.Now.AddMonths(-1);
                return _synchEntitiesDbContext.BackupTaskOccurences
                    .Where(x => x.BackupId == backupId && x.EndTime >= date)
                    .ToList().Select(CreateBackupOccurence).OrderByDescending(t => t.EndTime).ToList();
            }
        }

        public IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences()
        {
            lock (_lock)
            {
                // Occurrences whose Status code is "A" are returned as not completed.
                return _synchEntitiesDbContext.BackupTaskOccurences
                    .Where(x => x.Status.Equals("A"))
                    .ToList().Select(CreateBackupOccurence).ToList();
            }
        }

        public IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long backupId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTaskOccurences
                    .Where(x => x.BackupId == backupId)
                    .ToList().Select(CreateBackupOccurence).ToList();
            }
        }

        /// <summary>
        /// Gets guid table and returns context bounded table ex. for Guid == some_guid, returns this element of table
        /// </summary>
        public IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid)
        {
            // Matches the occurrence by the guid's default string form; null when none.
            lock (_lock)
            {
                var backupOccurence =
                _synchEntitiesDbContext.BackupTaskOccurences.FirstOrDefault(x => x.BackupGuid == guid.ToString());
                return CreateBackupOccurence(backupOccurence);
            }
        }

        public IBackupOccurence GetNewestBackupOccurenceByTransferGroupId(long backupId)
        {
            lock (_lock)
            {
                // The newest occurrence is the one with the highest Id, not the latest time.
                var backupOccurence =
                    _synchEntitiesDbContext.BackupTaskOccurences.Where(x => x.BackupId == backupId).OrderByDescending(x => x.Id).FirstOrDefault();
                return CreateBackupOccurence(backupOccurence);
            }
        }

        public IEnumerable<IBackupOccurence> GetAllNewestBackupOccurences()
        {
            lock (_lock)
            {
                // Groups occurrences by backup and keeps the highest Id in each group, giving one
                // newest entry per backup.
                return _synchEntitiesDbContext
                    .BackupTaskOccurences.GroupBy(item => item.BackupId)
                    .Select(CreateBackupOccurences).ToList();
            }
        }

        private IBackupOccurence CreateBackupOccurences(IGrouping<long, BackupTaskOccurences> arg)
        {
            return CreateBackupOccurence(arg.OrderByDescending(x => x.Id).FirstOrDefault());
        }


        /// <summary>
        /// Deletes every occurrence of one backup in a single Save; none found means an empty
        /// removal.
        /// </summary>
        public void RemoveBackupOccurences(long backupId)
        {
            lock (_lock)
            {
                var toDelete = _synchEntitiesDbContext.BackupTaskOccurences.Where(x => x.BackupId == backupId);
                _synchEntitiesDbContext.BackupTaskOccurences.RemoveRange(toDelete);
                Save();
            }
        }

        public void RemoveOldBackupOccurences()
        {
            lock (_lock)
            {
                // Age is measured by StartTime here, while GetBackupHistoryByBackupId filters on
                // EndTime.
                var dateMonthAgo = DateTime.Now.AddMonths(-1);
                var toDelete = _synchEntitiesDbContext.BackupTaskOccurences.Where(x => x.StartTime < dateMonthAgo);
                _synchEntitiesDbContext.BackupTaskOccurences.RemoveRange(toDelete);
                Save();
            }
        }

        #endregion BackupHistory and backup occurrences
        /// <summary>
        /// Returns the Port of the root at this exact local path; null when no root matches.
        /// </summary>
        public long? GetPort(string rootNodePath)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.RootNodes.Where(x => x.LocalPath == rootNodePath)
                    .Select(x => x.Port).FirstOrDefault();
            }
        }

        #region DATABASE7 updates - databasebackup task updates

        /// <summary>
        /// Matches tasks by server-side id. When the schedule id is not a ScheduleNames row,
        /// nothing is changed.
        /// </summary>
        public void UpdateDatabaseTaskSchedule(IList<long> taskRemoteId, long scheduleId)
        {
            lock (_lock)
            {
                var forUpdate = _synchEntitiesDbContext.BackupTasks.Where(t => taskRemoteId.Contains(t.BackupInfoIdOnServer));
                var schedule = _synchEntitiesDbContext.ScheduleNames.FirstOrDefault(s => s.ScheduleId == scheduleId);
                if (forUpdate == null || schedule == null) { return; }

                foreach (var task in forUpdate) { task.ScheduleId = scheduleId; }

                Save();
            }
        }

        #endregion // !DATABASE 7 updates - csentitiesformulti task updates

        #region REFACTORING updates

        public void UpdateFileTasksSchedule(IList<long> taskRemoteId, long scheduleId)
        {
            lock (_lock)
            {
                // The filter runs in the database, where a root with a null DatabaseID matches no id.
                var forUpdate = _synchEntitiesDbContext.RootNodes.Where(t => taskRemoteId.Contains((long)t.DatabaseID));
                foreach (var rootNode in forUpdate) { rootNode.IdSchedule = scheduleId; }
                Save();
            }
        }


        /// <summary>
        /// The root is matched by exact remote path; a missing root is ignored without saving.
        /// </summary>
        public void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter)
        {
            lock (_lock)
            {
                var rootNode =
                    _synchEntitiesDbContext.RootNodes.FirstOrDefault(t => t.RemotePath == targetRemotePath.FullPath);
                if (rootNode == null)
                {
                    return;
                }
                rootNode.BackupCounter = backupCounter;
                Save();
            }
        }

        /// <summary>
        /// The root is matched by exact local path; a missing root is ignored without saving.
        /// </summary>
        public void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag)
        {
            lock (_lock)
            {
                var rootNode =
                    _synchEntitiesDbContext.RootNodes.FirstOrDefault(t => t.LocalPath == localPath.FullPath);
                if (rootNode == null)
                {
                    return;
                }
                rootNode.ActiveSyncNeeded = activeSyncFlag;
                Save();
            }
        }
        #endregion
        #region MULTIDBBACKUP

        /// <summary>
        /// Single throws when no task, or more than one, has the remote id; the task's backup tasks
        /// are loaded with it.
        /// </summary>
        public MultiDbTask GetMultiDbTaskByRemoteId(long remoteId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.MultiDbTasks.Include(x => x.BackupTasks)
                    .Single(x => x.RemoteId == remoteId);
            }
        }

        /// <summary>
        /// Null for an unknown local id; backup tasks are loaded with the task.
        /// </summary>
        public MultiDbTask GetMultiDbTaskByLocalId(long localId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.MultiDbTasks.Include(x => x.BackupTasks)
                    .SingleOrDefault(x => x.Id == localId);
            }
        }

        /// <summary>
        /// Goes through the backup task: returns the multi-database task that owns the backup task
        /// with this server-side id, or null when either is missing.
        /// </summary>
        public MultiDbTask GetMultiDbTaskBybackupTaskRemoteId(long backupTaskRemoteId)
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTasks.Include(x => x.MultiDbTask)
                    .SingleOrDefault(x => x.BackupInfoIdOnServer == backupTaskRemoteId)?.MultiDbTask;
            }
        }

        public List<BackupTasks> GetAllLocalTasks()
        {
            lock (_lock)
            {
                return _synchEntitiesDbContext.BackupTasks.ToList();
            }
        }

        /// <summary>
        /// The schedule and filter must exist, since Single throws otherwise. Requested backup ids
        /// with no row are only logged, and the task is created with the ones found.
        /// </summary>
        public MultiDbTask InsertMultiDbTask(MultiDbTaskCRUDModel model)
        {
            lock (_lock)
            {
                var schedule = _synchEntitiesDbContext.NewSchedules.Single(x => x.NewScheduleId == model.ScheduleId);
                var filter = _synchEntitiesDbContext.DatabaseBackupFilters.Single(x => x.Id == model.FilterId);
                var databaseTasks =
                    _synchEntitiesDbContext.BackupTasks.Where(x => model.DatabasebackupIds.Contains(x.Id)).ToList();

                var foundTasksIds = databaseTasks.Select(x => x.Id).ToImmutableList();
                if (foundTasksIds.Count() != model.DatabasebackupIds.Count)
                {
                    var backupIdsWhichWereNotFound = model.DatabasebackupIds.Except(foundTasksIds);
                    _logger.Warn("{message} {backupIdsWhichWereNotFound}", "backup tasks not found", backupIdsWhichWereNotFound);
                }

                // Each new task is active, gets a fresh random ApiID, and owns the loaded backup
                // tasks.
                var multiDbTask = new MultiDbTask
                {
                    Name = model.Name,
                    Active = true,
                    BackupTasks = databaseTasks,
                    Schedules = schedule,
                    Filter = filter,
                    ApiID = Guid.NewGuid(),
                    Server = model.Server,
                    Authentication = model.Authentication,
                    Scope = model.Scope

                };
                _synchEntitiesDbContext.MultiDbTasks.Add(multiDbTask);
                Save();
                return multiDbTask;
            }
        }

        /// <summary>
        /// Update attaches the given task and marks it modified, then saves.
        /// </summary>
        public void UpdateMultiDbTask(MultiDbTask multiDbTask)
        {
            lock (_lock)
            {
                _synchEntitiesDbContext.MultiDbTasks.Update(multiDbTask);
                Save();
            }
        }

        /// <summary>
        /// Its occurrences are removed before the task itself. Single throws for an unknown id.
        /// </summary>
        public void DeleteMultiDbTask(long multiDbTaskId)
        {
            lock (_lock)
            {
                var multiDbTask = _synchEntitiesDbContext.MultiDbTasks.Single(x => x.Id == multiDbTaskId);
                var multiDbOccurences =
                    _synchEntitiesDbContext.MultiDbTaskOccurrences.Where(x => x.MultiDbTask.Id == multiDbTaskId);
                _synchEntitiesDbContext.MultiDbTaskOccurrences.RemoveRange(multiDbOccurences);
                _synchEntitiesDbContext.MultiDbTasks.Remove(multiDbTask);
                _synchEntitiesDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Creates an occurrence started now and returns its local id together with the task's
        /// ApiID and the occurrence's ApiId, read after Save.
        /// </summary>
        public MultiDbTaskOccurrenceIdentity AddMultiDbTaskOcurrence(MultiDbTask multiDbTask)
        {
            lock (_lock)
            {
                var entity = _synchEntitiesDbContext.MultiDbTaskOccurrences.Add(new MultiDbTaskOccurrence
                {
                    MultiDbTask = multiDbTask,
                    StartTime = DateTime.Now
                });
                Save();

                return new MultiDbTaskOccurrenceIdentity(entity.Entity.Id, entity.Entity.MultiDbTask.ApiID, entity.Entity.ApiId);
            }
        }

        /// <summary>
        /// Throws ElementNotFoundException for an unknown ApiID; otherwise returns that task's
        /// local Id.
        /// </summary>
        public long GetLocalIdByApiId(Guid apiId)
        {
            lock (_lock)
            {
                if (!_synchEntitiesDbContext.MultiDbTasks.Any(x => x.ApiID == apiId))
                {
                    throw new ElementNotFoundException(ElementNotFoundException.DBTable.MultiDbTask, $"id == {apiId}");
                }
                return _synchEntitiesDbContext.MultiDbTasks.Single(x => x.ApiID == apiId).Id;
            }
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Disposes the context the first time it runs, whether called from Dispose or the
        /// finalizer, and marks the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _synchEntitiesDbContext.Dispose();
                disposedValue = true;
            }
        }

        ~EntityActionsPerformer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the context and suppresses the finalizer, so a disposed instance is not
        /// finalized again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// A null or empty filter returns every multi-database task; otherwise only those whose
        /// local Id is listed. Backup tasks and server are loaded with each.
        /// </summary>
        public IList<MultiDbTask> GetAllMultiDbTasks(IList<long> filteredTasks)
        {
            lock (_lock)
            {
                var query = _synchEntitiesDbContext.MultiDbTasks.Select(multiDbTask => multiDbTask);

                if (filteredTasks != null && filteredTasks.Any())
                {
                    query = query.Where(multiDbTask => filteredTasks.Contains(multiDbTask.Id));
                }
                return
                    query.Include(multiDbTask => multiDbTask.BackupTasks).Include(multiDbTask => multiDbTask.Server)
                        .ToList();
            }
        }
    }
}
