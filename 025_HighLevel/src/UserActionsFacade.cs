using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using CoreStructure.RemoteCommunication.Actions;
using BaseStructures;
using Communication.SpringApi;
using CoreStructure;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.Exceptions;
using HighLevel.RecoveryInfo;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using Helpers.Logging;
using HighLevel.Actions;
using HighLevel.UserActionsFacadeHelpers;
using GarraNia;
using GarraNia.Paths;
using NLog;
using RsyncCommunication;
using RsyncCommunication.Exceptions;
using TransferGroupsComponents;

namespace HighLevel
{
    /// <summary>
    /// Represents a class which groups actions which are asociated with objects on remote GarraNia. (upload, delete, ...)
    /// </summary>
    public class UserActionsFacade
    {
        /// <summary>
        /// Crash recovery manager.
        /// </summary>
        private readonly ICrashRecoveryManager _crashRecovery;

        /// <summary>
        /// Remote asynchronous communication provider.
        /// </summary>
        private readonly IRemoteDataProvider _webServices;

        private readonly SpringApiClient _springApiClient;

        /// <summary>
        /// Wrapper which executes complex user queries.
        /// </summary>
        private readonly IUserQueriesFacade _userQueriesFacade;

        /// <summary>
        /// File system helper.
        /// </summary>
        private readonly FileSystemHelper _fileSystemHelper;

        /// <summary>
        /// Connector which connects the application to remote side.
        /// </summary>
        private readonly IRSyncConnector _rsyncConnector;

        /// <summary>
        /// Factory which creates remote actions.
        /// </summary>
        private readonly IActionsAbstractFactory _remoteActionsFactory;

        /// <summary>
        /// Class which manages transfer tasks.
        /// </summary>
        private readonly ITransferTasksManager _transferTasks;

        /// <summary>
        /// Factory which is able to run tasks.
        /// </summary>
        private readonly ITransferTasksFactory _tasksFactory;

        /// <summary>
        /// File operations statistics.
        /// </summary>
        private readonly IUploadTasksStatistics _transferTaskStatistics;

        /// <summary>
        /// Database handles manager which provides safe access to the file database.
        /// </summary>
        private readonly ISynchronizationDatabaseHandlesManager _synchronizationHandlesManager;

        /// <summary>
        /// File database.
        /// </summary>
        private readonly ISynchronizationDatabase _synchronizationDatabase;

        /// <summary>
        /// Background synchronization manager.
        /// </summary>
        private readonly ISynchronizationManager _backgroundSynchronization;

        /// <summary>
        /// Factory which obtain decorator providers.
        /// </summary>
        private readonly IStreamDecoratorProviderFactory _streamDecoratorProviderFactory;

        private readonly LogOnReturnInformation _logOnInfo;
        private readonly ISourceAccessManager _accessManager;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ILogger _logger;
        private readonly ICredentialsStore _credentialsStore;

        /// <summary>
        /// Main constructor. It builds its own FileSystemHelper from the remote provider, database
        /// handles manager, queries facade and rsync connector, so these four must be non-null or
        /// the helper throws ArgumentNullException.
        /// </summary>
        public UserActionsFacade(ICrashRecoveryManager crashRecovery, ISynchronizationDatabaseHandlesManager synchronizationDatabaseHandlesManager,
            ISynchronizationDatabase synchronizationDatabase, IRSyncConnector rsyncConnector,
            ITransferTasksManager transferTasks, IUploadTasksStatistics statistics, IUserQueriesFacade userQueriesFacade, ITransferTasksFactory tasksFactory,
             IActionsAbstractFactory actionsFactory, IRemoteDataProvider webServices,
            SpringApiClient springApiClient, ISynchronizationManager backgroundSynchManager,
            IStreamDecoratorProviderFactory streamDecoratorProviderFactory, LogOnReturnInformation logOnInfo,
             ISourceAccessManager accessManager, ILoggedUserContext loggedUserContext, ICredentialsStore credentialsStore)
        {
            _crashRecovery = crashRecovery;
            _synchronizationHandlesManager = synchronizationDatabaseHandlesManager;
            _rsyncConnector = rsyncConnector;
            _transferTasks = transferTasks;
            _userQueriesFacade = userQueriesFacade;
            _backgroundSynchronization = backgroundSynchManager;
            _transferTaskStatistics = statistics;
            _accessManager = accessManager;
            _loggedUserContext = loggedUserContext;
            _fileSystemHelper = new FileSystemHelper(webServices, synchronizationDatabaseHandlesManager, _userQueriesFacade, rsyncConnector);
            _tasksFactory = tasksFactory;
            _webServices = webServices;
            _springApiClient = springApiClient;
            _remoteActionsFactory = actionsFactory;
            _synchronizationDatabase = synchronizationDatabase;
            _streamDecoratorProviderFactory = streamDecoratorProviderFactory;
            _logOnInfo = logOnInfo;
            _credentialsStore = credentialsStore;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }


        /// <summary>
        /// Builds the same FileSystemHelper as the main constructor, so the four values passed to
        /// it must also be non-null here.
        /// </summary>
        public UserActionsFacade(ICrashRecoveryManager crashRecovery, IRemoteDataProvider webServices, IUserQueriesFacade userQueriesFacade,
            IRSyncConnector rsyncConnector, IActionsAbstractFactory remoteActionsFactory,
            ISynchronizationDatabaseHandlesManager synchronizationHandlesManager, ISynchronizationDatabase synchronizationDatabase,
            ISynchronizationManager backgroundSynchronization, ISourceAccessManager accessManager, ILoggedUserContext loggedUserContext, ILogger logger)
        {
            _crashRecovery = crashRecovery;
            _webServices = webServices;
            _userQueriesFacade = userQueriesFacade;
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = remoteActionsFactory;
            _synchronizationHandlesManager = synchronizationHandlesManager;

            _synchronizationDatabase = synchronizationDatabase;
            _backgroundSynchronization = backgroundSynchronization;
            _accessManager = accessManager;
            _loggedUserContext = loggedUserContext;
            _logger = logger;
            _fileSystemHelper = new FileSystemHelper(_webServices, _synchronizationHandlesManager, _userQueriesFacade, _rsyncConnector);
        }

        /// <summary>
        /// Retrieves a list of descendant and alone synchronized root rutes which synchronization roots were created by other user or to other computer.
        /// </summary>
        /// <param name="testingElementVisualPath">Tested element.</param>
        /// <returns>List of root remote IDs.</returns>
        public ICollection<long> GetSynchronizedRootsWithOtherSids(IBardVisualRemotePath testingElementVisualPath)
        {
            // Collects the database ids of synchronization roots that this client did not create,
            // either the root above the element or the roots below it.
            IBardVisualRemotePath remoteId = testingElementVisualPath;
            IFileSystemHandle handle = _userQueriesFacade.ObtainFileSystemHandle(remoteId);
            List<long> detectedRoots = new List<long>();

            // If the element is synchronized by someone else, only its nearest synchronization
            // root is reported. Otherwise the remote side lists the roots under it, and only those
            // this client does not own are kept.
            if (handle.GetElement().IsSynchronized && !_userQueriesFacade.IsSynchronizedByMe(testingElementVisualPath))
            {
                // DatabaseId.Value throws if the element has no database id. When no parent root
                // is found, nothing is added.
                long? parentId = _userQueriesFacade.GetSynchronizationParentRootNode(handle.GetElement().DatabaseId.Value);

                if (parentId.HasValue)
                    detectedRoots.Add(parentId.Value);
            }
            else
            {
                IEnumerable<IBardVisualRemotePath> synchronizedDescendantRoots = _webServices.GetDescendantSynchronizationRoots(testingElementVisualPath);

                foreach (IBardVisualRemotePath root in synchronizedDescendantRoots)
                {
                    if (!_userQueriesFacade.IsSynchronizedByMe(root))
                        detectedRoots.Add(_userQueriesFacade.GetFileSystemHandle(root).GetElement().DatabaseId.Value);
                }
            }

            // An empty list means no foreign roots exist, and the caller skips the disabling step.
            return detectedRoots;

        }

        /// <summary>
        /// Asks user to disable all synchronization roots which was created by other user and disables all of them.
        /// </summary>
        /// <param name="synchronizedRootNodes">Synchronized roots.</param>
        /// <returns>True if user disables synchronization on the roots, false if there is no root which can be disabled.</returns>
        public bool AskAndDisableSynchronizationOnRoots(IEnumerable<long> synchronizedRootNodes)
        {
            // Each root is removed in its own single-action session. If one removal throws, the
            // roots handled before it stay removed and the exception reaches the caller.
            foreach (long synchronizedRootRemoteId in synchronizedRootNodes)
            {
                IRemoteAction removeSynchronizationAction =
                    _remoteActionsFactory.CreateRemoveSynchronizationRootAction(synchronizedRootRemoteId, _rsyncConnector.Sid);

                using (IRemoteActionSession session = _rsyncConnector.CreateSingleActionSession())
                {
                    session.PerformAction(removeSynchronizationAction);
                }
            }

            // Returns true whenever the loop finishes, including for an empty sequence.
            return true;
        }

        /// <summary>
        /// Represents a structure which contains delete informations.
        /// </summary>
        private struct DeleteInfo
        {
            /// <summary>
            /// Gets or sets remote file system handle.
            /// </summary>
            public IFileSystemHandle Handle;

            /// <summary>
            /// Gets or sets value which determines whether parent contents must be notified.
            /// </summary>
            public bool NotifyParent;
        }


        /// <summary>
        /// Renames sharing object.
        /// </summary>
        /// <param name="localPath">Element local path.</param>
        /// <param name="newName">New element name.</param>
        public void RenameWithIBardWithGui(IBardLocalPath localPath, String newName)
        {
            // Full rename of an element present on disk. It moves the element locally, renames it
            // remotely, updates the database subtree and registers the synchronization root again
            // under the new path.
            using (ISourceConnection source = _accessManager.CreateConnection(localPath))
            {
                IBardLocalPath parentDirectory = localPath.GetParent();
                IBardLocalPath destinationPath = parentDirectory.Combine(newName);

                // The local and remote name checks both run before any lock is taken, so a name
                // clash fails with nothing changed.
                if (source.Exists(destinationPath))
                {
                    throw new LocalElementAlreadyExistException();
                }

                var localElementData = _synchronizationDatabase.GetElementData(localPath);
                // The remote target is a sibling under the same remote parent, carrying the new
                // name.
                IBardVisualRemotePath remotePath = localElementData.RemotePath.GetParent().Combine(newName);
                ThrowIfExistsRemotely(remotePath);

                using (var remoteHandle = _userQueriesFacade.ObtainFileSystemHandle(localElementData.RemotePath))
                {
                    // Acquires locks for the whole subtree under both old and new remote ids.
                    IBardVisualRemotePath remoteId = remoteHandle.GetRemotePath();
                    ISynchronizationDatabaseSubtreeHandle handle;
                    ISynchronizationDatabaseSubtreeHandle handleDestination;
                    // Locks the old and the new subtree. If the second lock cannot be taken, the
                    // helper releases the first, and nothing below runs.
                    _fileSystemHelper.AcquireTwoOperationLocks(remoteId, remoteId.GetParent().Combine(newName), out handle, out handleDestination, _loggedUserContext);

                    //register recovery information
                    var recoveryInfo = new RenameRecoveryInfo(handle, handleDestination, localPath, newName);
                    // Recovery is registered after locking and before the disk move. A crash
                    // between the move and the database update can then be resumed from the saved
                    // handles, path and name.
                    var recoveryHandle = _crashRecovery.Register(recoveryInfo);

                    try
                    {
                        IFileSystemElement sourceElement = remoteHandle.GetElement();

                        //perform changes
                        try
                        {
                            source.Move(localPath, destinationPath);
                        }
                        catch (IOException ex)
                        {
                            // A failed local move has changed nothing, so the recovery record is
                            // dropped. The finally block still releases the locks.
                            _logger.Error(ex);
                            recoveryHandle.Remove();
                            throw;
                        }
                        try
                        {
                            IRemoteAction changeNameAction = _remoteActionsFactory.CreateChangeFileNameAction(sourceElement.DatabaseId.Value, newName);
                            _fileSystemHelper.PerformRemoteAction(changeNameAction);
                        }
                        // in case of severe remote errors, do a hard breakdown of application
                        catch (ConnectionLostException)
                        {
                            // Rethrown as is. The disk move is not reverted and the recovery
                            // record stays registered.
                            throw;
                        }
                        catch (Exception)
                        {
                            // Any other remote failure moves the element back on disk so local and
                            // remote names match again, then drops the recovery record.
                            source.Move(destinationPath, localPath);
                            recoveryHandle.Remove();
                            throw;
                        }

                        // The database subtree is renamed only after both the disk rename and the
                        // remote rename succeeded.
                        handle.RenameTo(handleDestination, localPath, destinationPath);

                        // The root under the old path is removed first, then added under the new
                        // path as a new bond link.
                        _backgroundSynchronization.RemoveSynchronizationRoot(localPath, false);
                        _backgroundSynchronization.AddSynchronizationRoot(destinationPath, false, SynchronizationType.NewBondLink);

                        // Recovery is removed only after every step succeeded. An exception from
                        // the database or synchronization calls leaves the record registered.
                        recoveryHandle.Remove();
                    }
                    finally
                    {
                        // Runs on every exit, including the rethrows above, and tolerates null
                        // handles.
                        FileSystemHelper.ReleaseTwoSynchronizationLocks(handle, handleDestination);
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the remote parent already holds a child with this file name. Uses a freshly
        /// obtained parent handle.
        /// </summary>
        private void ThrowIfExistsRemotely(IBardVisualRemotePath remotePath)
        {
            using (var remoteParentHandle = _userQueriesFacade.ObtainFileSystemHandle(remotePath.GetParent()))
            {
                if (remoteParentHandle.GetContents().GetChildIfExists(remotePath.GetFileName()) != null)
                {
                    throw new RemoteElementAlreadyExistException(remoteParentHandle.GetRemotePath().Combine(remotePath.GetFileName()).ProjectionPath);
                }
            }
        }


        /// <summary>
        /// Renames element.
        /// </summary>
        /// <param name="sourceSubtreeHandle">Subtree handle for remote ID.</param>
        /// <param name="internalPath">Internal object path.</param>
        /// <param name="newName">New element name.</param>
        /// <returns>mere it tells whether the renaming process was successfull or not</returns>
        public bool RenameWithIBardWithGui(ISynchronizationDatabaseSubtreeHandle sourceSubtreeHandle, InternalPath internalPath, string newName)
        {
            // Rename started from the remote view. A non-null sourceSubtreeHandle means the caller
            // already holds the source lock and keeps ownership of it. In that case only the
            // destination lock is acquired and released here.
            using (var currentHandle = _userQueriesFacade.ObtainFileSystemHandle(internalPath))
            using (var parentHandle = _userQueriesFacade.ObtainFileSystemHandle(internalPath.GetParent()))
            {
                try
                {
                    // Some info might not be up to date when renaming a shared object
                    IBardVisualRemotePath originalPath = currentHandle.GetRemotePath();
                    parentHandle.Refresh(); // Refreshes the ID of the element

                    // The name must be non-empty, pass the path-part check, and contain no invalid
                    // character and no '/'. Otherwise InvalidFolderNameException is thrown before
                    // anything changes.
                    if (string.IsNullOrEmpty(newName) || !IBardVisualRemotePath.IsRemotePathPartValid(newName))
                        throw new InvalidFolderNameException(newName ?? "(null)");

                    foreach (var charValue in newName)
                        if (IBardVisualRemotePath.InvalidChars.Contains(charValue) || charValue == '/')
                            throw new InvalidFolderNameException(newName ?? "(null)");

                    ThrowIfExistsRemotely(originalPath.GetParent().Combine(newName));
                   
                    // Roots owned by other users must be disabled first. A false answer returns
                    // false with nothing renamed.
                    var rootsWithOtherSids = GetSynchronizedRootsWithOtherSids(originalPath);
                    if (rootsWithOtherSids.Count > 0 && !AskAndDisableSynchronizationOnRoots(rootsWithOtherSids))
                    {
                        return false;
                    }

                    BaseStructures.ISynchronizedElement element = null;
                    LocalElementStatus sourceStatus = LocalElementStatus.Missing;

                    // Element must be removed from synchronization before move in case of same file system.
                    if (_synchronizationDatabase.TryGetElementData(originalPath, out element))
                    {
                        using (var source = _accessManager.CreateConnection(element.LocalPath))
                            sourceStatus = source.GetStatus(element.LocalPath);
                    }

                    if (element != null && sourceStatus != LocalElementStatus.Missing)
                    {
                        // If the target element is synchronized and exists locally => do a full renaming: might introduce a new BondLink
                        RenameWithIBardWithGui(element.LocalPath, newName);
                    }
                    else
                    {
                        // If it doesn't, just rename and keep the same BondLink if there is one
                        ISynchronizationDatabaseSubtreeHandle handle = null;
                        ISynchronizationDatabaseSubtreeHandle handleDestination = null;

                        // Acquires locks for the whole subtree under both old and new remote ids.
                        if (sourceSubtreeHandle == null)
                        {
                            // Both locks belong to this method only when the caller passed no
                            // source handle.
                            _fileSystemHelper.AcquireTwoOperationLocks(originalPath, originalPath.GetParent().Combine(newName), out handle, out handleDestination, _loggedUserContext);
                        }
                        else
                        {
                            handle = sourceSubtreeHandle;
                            handleDestination = _synchronizationHandlesManager.AcquireSubtreeOperationLock(originalPath.GetParent().Combine(newName));
                        }


                        try
                        {
                        // The remote rename uses the element's database id, so a handle without
                        // one throws here before anything is renamed.
                        IRemoteAction changeNameAction = _remoteActionsFactory.CreateChangeFileNameAction(currentHandle.GetElement().DatabaseId.Value, newName);

                        _fileSystemHelper.PerformRemoteAction(changeNameAction);

                        // Runs only after the remote rename succeeded, so a remote failure leaves
                        // the database unchanged.
                        handle.RenameTo(handleDestination);
                        }
                        finally
                        {
                        // Releases only the locks taken in this method. A caller-supplied source
                        // handle is left for the caller to dispose.
                        if (sourceSubtreeHandle == null)
                            FileSystemHelper.ReleaseTwoSynchronizationLocks(handle, handleDestination);
                        else if (handleDestination != null)
                        {
                            handleDestination.Dispose();
                        }
                        }
                    }

                    // Only notifies the parent if needed, meaning only if the target is not in the sharing
                    // Notifying the parent would refresh the whole page instead of just this file
                    _userQueriesFacade.NotifyChangeInNotSharingParent(parentHandle.GetRemotePath());

                    // Refreshes again so the parent contents show the new name.
                    parentHandle.Refresh();


                    return true;
                }
                catch (LocalElementAlreadyExistException ex)
                {
                    // Name clashes, I/O failures and existing-file errors refresh the parent view
                    // before rethrowing. Connection loss and other errors are only logged.
                    _logger.Error(ex);
                    _userQueriesFacade.NotifyChangeInNotSharingParent(parentHandle.GetRemotePath());
                    throw;
                }
                catch (RemoteElementAlreadyExistException ex)
                {
                    _logger.Error(ex);
                    _userQueriesFacade.NotifyChangeInNotSharingParent(parentHandle.GetRemotePath());
                    throw;
                }
                catch (ConnectionLostException ex)
                {
                    _logger.Error(ex);
                    throw;
                }
                catch (IOException ioe)
                {
                    // The wrapping IOException is only logged. The original exception is the one
                    // rethrown.
                    var exc = new IOException("FileAcessedByOtherProcess", ioe);
                    _logger.Error(exc);
                    _userQueriesFacade.NotifyChangeInNotSharingParent(parentHandle.GetRemotePath());
                    throw;
                }
                catch (FileAlreadyExistsException ex)
                {
                    _logger.Error(ex);
                    _userQueriesFacade.NotifyChangeInNotSharingParent(parentHandle.GetRemotePath());
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs specified action.
        /// </summary>
        /// <param name="elementHandle">Element handle.</param>
        /// <param name="action">Action.</param>
        internal void RunSimpleAction(IFileSystemHandle elementHandle, ISimpleAction action)
        {
            // Locks the element's whole subtree while the action runs. The using block releases
            // the lock even if the action throws.
            IBardVisualRemotePath remoteId = elementHandle.GetRemotePath();
            using (_synchronizationHandlesManager.AcquireSubtreeOperationLock(remoteId))
            {
                action.DoAction(elementHandle.GetElement().DatabaseId.Value);
            }
        }
    }
}
