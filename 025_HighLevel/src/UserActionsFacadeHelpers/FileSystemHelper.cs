using System;

using Actions = CoreStructure.RemoteCommunication.Actions;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using Helpers;
using HighLevel.Actions;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.TaskScheduler;
using Helpers.Logging;

namespace HighLevel.UserActionsFacadeHelpers
{
    /// <summary>
    /// Helper which provides the core file system operations.
    /// </summary>
    internal class FileSystemHelper
    {
        /// <summary>
        /// Remote asynchronous communication provider.
        /// </summary>
        private readonly IRemoteDataProvider _webServices;

        /// <summary>
        /// Wrapper which adds security into the synchronization database.
        /// </summary>
        private readonly ISynchronizationDatabaseHandlesManager _synchronizationDatabase;

        /// <summary>
        /// Facade which executes more complicated data queries.
        /// </summary>
        private readonly IUserQueriesFacade _queriesFacade;

        /// <summary>
        /// Opens the single-action sessions used by PerformRemoteAction.
        /// </summary>
        private readonly IRSyncConnector _rsyncConnector;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemHelper"/> class.
        /// </summary>
        /// <param name="webServices">Remote asynchronous communication provider.</param>
        /// <param name="synchronizationDatabase">Synchronization database.</param>
        /// <param name="queriesFacade">Queries facade.</param>
        public FileSystemHelper(IRemoteDataProvider webServices, ISynchronizationDatabaseHandlesManager synchronizationDatabase,
            IUserQueriesFacade queriesFacade, IRSyncConnector rsyncConnector)
        {
            // All four dependencies are required. Each one is checked separately so the exception
            // names the missing argument.
            if (webServices == null)
            {
                throw new ArgumentNullException("webServices");
            }

            if (synchronizationDatabase == null)
            {
                throw new ArgumentNullException("synchronizationDatabase");
            }

            if (queriesFacade == null)
            {
                throw new ArgumentNullException("queriesFacade");
            }

            if (rsyncConnector == null)
            {
                throw new ArgumentNullException("rsyncConnector");
            }

            _webServices = webServices;
            _synchronizationDatabase = synchronizationDatabase;
            _queriesFacade = queriesFacade;
            _rsyncConnector = rsyncConnector;
        }

        /// <summary>
        /// Asks remote side and determines whether the given element has any synchronized element in its subtree.
        /// </summary>
        /// <param name="remotePath">Path to the element.</param>
        /// <returns>True if the element has a synchronized descendant, false otherwise.</returns>
        public bool HasSynchronizedDescendant(IBardVisualRemotePath remotePath)
        {
            return _webServices.HasSynchronizedDescendant(remotePath);
        }

        /// <summary>
        /// True only when the child's local parent path equals the folder's local path, so both
        /// remote paths must map to local paths in the database.
        /// </summary>
        public bool IsLocallyParent(IBardVisualRemotePath supposedParentFolderRemotePath, IBardVisualRemotePath supposedChildElementRemotePath)
        {
            IBardLocalPath directoryLocalPath = _synchronizationDatabase.GetLocalPath(supposedParentFolderRemotePath);
            IBardLocalPath parentLocalPathOfTheCheckedElement = _synchronizationDatabase.GetLocalPath(supposedChildElementRemotePath).GetParent();
            return parentLocalPathOfTheCheckedElement == directoryLocalPath;
        }

        /// <summary>
        /// Finds the child by internal id among the parent's contents and returns that child's
        /// synchronized flag, or false when the parent holds no such child.
        /// </summary>
        public bool IsInSynchronizationTree(IFileSystemHandle parentDirectoryHandle, ulong checkedChildInternalId)
        {
            IFileSystemDirectory parentDirectoryContents = parentDirectoryHandle.GetContents();
            IFileSystemElement checkedElementContents = parentDirectoryContents.GetChildIfExists(checkedChildInternalId);
            return checkedElementContents != null && checkedElementContents.IsSynchronized;
        }

        public bool IsInSynchronizationTree(IFileSystemHandle checkedDirectoryHandle)
        {
            IFileSystemDirectory checkedDirectoryContents = checkedDirectoryHandle.GetContents();
            return checkedDirectoryContents.IsSynchronized;
        }

        /// <summary>
        /// Obtains handle to the parent directory.
        /// </summary>
        /// <param name="remoteIdPath">Path on remote file system.</param>
        /// <returns>File system handle.</returns>
        public IFileSystemHandle ObtainParentHandle(InternalPath remoteIdPath)
        {
            return _queriesFacade.ObtainFileSystemHandle(remoteIdPath.GetParent());
        }

        /// <summary>
        /// Obtains handle to the child item.
        /// </summary>
        /// <param name="parentDirectoryHandle">Parent directory handle.</param>
        /// <param name="childInternalId">Child remote file system ID.</param>
        /// <returns>File system handle.</returns>
        public IFileSystemHandle ObtainChildHandle(IFileSystemHandle parentDirectoryHandle, ulong childInternalId)
        {
            return _queriesFacade.ObtainFileSystemHandle(parentDirectoryHandle.InternalPath.Combine(childInternalId));
        }

        /// <summary>
        /// Takes the first lock, then the second. If the second fails, the first is disposed before
        /// rethrowing, so the caller ends up with both locks or neither.
        /// </summary>
        public void AcquireTwoOperationLocks(IBardVisualRemotePath firstPath, IBardVisualRemotePath secondPath, out ISynchronizationDatabaseSubtreeHandle firstHandle, out ISynchronizationDatabaseSubtreeHandle secondHandle, ILoggedUserContext loggedUserContext)
        {
            firstHandle = _synchronizationDatabase.AcquireSubtreeOperationLock(firstPath);

            try
            {
                secondHandle = _synchronizationDatabase.AcquireSubtreeOperationLock(secondPath);
            }
            catch (Exception e)
            {
                IbardLogManager.ApplicationWideLogger.Error(e);
                firstHandle.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Releases two synchronization locks.
        /// </summary>
        /// <param name="handle1">First handle to release.</param>
        /// <param name="handle2">Second handle to release.</param>
        public static void ReleaseTwoSynchronizationLocks(ISynchronizationDatabaseSubtreeHandle handle1, ISynchronizationDatabaseSubtreeHandle handle2)
        {
            // Either handle may be null. Each non-null handle is disposed, the first before the
            // second.
            if (handle1 != null)
            {
                handle1.Dispose();
            }

            if (handle2 != null)
            {
                handle2.Dispose();
            }
        }

        /// <summary>
        /// Executes remotes action.
        /// </summary>
        /// <param name="remoteAction">Action.</param>
        public void PerformRemoteAction(IRemoteAction remoteAction)
        {
            // Each action runs in its own session, and the session is disposed even when the
            // action throws.
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(remoteAction);
            }
        }
    }
}
