/*
 * Registers local folders as synchronization roots and links each one to a remote folder.
 * AddDefaultBackupTaskIfNecessary sets up the profile's own sync folder under the remote sync
 * directory. AddFilesTwoWaySynchronizationTasks, which that method also calls, registers any given
 * paths. For each path, AddSynchronizationTasks optionally applies a filter and calls
 * SynchronizeToIBard. SynchronizeToIBard rejects overlaps with existing roots, creates or attaches
 * the remote side through single-action rsync sessions and writes the root to the synchronization
 * database. The schedule and filter are then stored and the path is handed to the background
 * synchronization manager. The nested strategy objects reach back into the facade's action factory
 * and rsync connector, so they cannot be used without their facade.
 */
using System;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.ServiceModels.FileBackup;
using Communication.FilesMicroService;
using CoreStructure.Configuration;
using Helpers;
using GarraNia.Paths;
using NLog;
using RsyncCommunication.Exceptions;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions;
using HighLevel.Managers.Exceptions;
using Unity;

namespace HighLevel
{
    using Managers;

    public class TaskManagementFacade : ITaskManagementFacade
    {
        private readonly ISynchronizationDatabase _synchronizationDB;
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IActionsAbstractFactory _remoteActionsFactory;
        private readonly ISynchronizationManager _backgroundSynchronization;
        private readonly ISourceAccessManager _sourceAccess;
        private readonly Features _availableFeatures;
        private readonly IDbOptionsProvider _dbOptionsProvider;

        public IBardLocalPath DefaultTwoWayLocalPath { get; private set; }

        public TaskManagementFacade(ISynchronizationDatabase synchronizationDB,
            IRSyncConnector rsyncConnector,
            IActionsAbstractFactory remoteActionsFactory,
            ISynchronizationManager backgroundSynchronization,
            ISourceAccessManager sourceAccess, 
            ILoggedUserContext loggedUserContext,
            ProfileConfiguration configuration,
            IRemoteServiceClient filesClient, 
            ILogger logger, 
            [Dependency("OneContextNoTransaction")]IDbOptionsProvider dbOptionsProvider)
        {
            _synchronizationDB = synchronizationDB;
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = remoteActionsFactory;
            _backgroundSynchronization = backgroundSynchronization;
            _sourceAccess = sourceAccess;
            _loggedUserContext = loggedUserContext;

            // The feature flags are fixed here and the field is readonly, so they are the same for
            // the whole life of the facade.
            _availableFeatures = new Features()
            {
                TwowaySyncAvailable = true,
                BackupAvailable = true,
                NetworkLocationAvailable = true
            };
            _profileConfiguration = configuration;
            _filesClient = filesClient;
            _logger = logger;
            _dbOptionsProvider = dbOptionsProvider;
        }

        public ISynchronizationManager SynchronizationManager => _backgroundSynchronization;

        /// <summary>
        /// Subscriptions go through a thread-safe wrapper, so handlers can be added or removed from
        /// any thread.
        /// </summary>
        private readonly ThreadSafeEventWrapper<TasksInProgressChangedEventArgs> _tasksInProgressChangedEvent = new ThreadSafeEventWrapper<TasksInProgressChangedEventArgs>();
        public event EventHandler<TasksInProgressChangedEventArgs> TasksInProgressChanged
        {
            add { _tasksInProgressChangedEvent.AddHandler(value); }
            remove { _tasksInProgressChangedEvent.RemoveHandler(value); }
        }
        public class Features
        {
            public bool TwowaySyncAvailable { get; set; }
            public bool BackupAvailable { get; set; }
            public bool NetworkLocationAvailable { get; set; }
        }

        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ProfileConfiguration _profileConfiguration;
        private readonly IRemoteServiceClient _filesClient;
        private readonly ILogger _logger;

        /// <summary>
        /// The method returns early when the database already holds a root for the profile's sync
        /// path. The existence check uses the profile's own sync path, while the folder that gets
        /// created and registered uses the configured override when one is set.
        /// </summary>
        public void AddDefaultBackupTaskIfNecessary()
        {
            if (!_availableFeatures.TwowaySyncAvailable)
                return;

            try
            {
                var syncPath = IBardLocalPath.Wrap(_loggedUserContext.ProfileSyncPath, _loggedUserContext.GetLogger());

                ISynchronizationRoot rootNode;
                if (_synchronizationDB.TryToGetRootNode(syncPath, out rootNode))
                    return;

                var overrideSyncPath = string.IsNullOrEmpty(_profileConfiguration.OverrideProfileSyncPath)
                    ? _loggedUserContext.ProfileSyncPath
                    : _profileConfiguration.OverrideProfileSyncPath;

                var localPath = IBardLocalPath.Wrap(overrideSyncPath, _loggedUserContext.GetLogger());

                // The folder must exist before registration, because the source connection reads
                // its info and status.
                FileUtils.CreateDirectoryIfNotExists(localPath.FullPath);

                // Blocking on .Result means a failed remote call surfaces as an
                // AggregateException, which the catch below logs.
                long syncId = _filesClient.GetSpecialFolders().Result.SpecialFolders.SyncDirectoryId;
                _logger.Info("{message}, {SyncId}", "Get Remote Ibard Sync Id", syncId);
                // Passing true for synchronizeContent skips the filter check and creates or
                // attaches the remote two-way root under syncId. The empty parameters carry no
                // schedule or filter.
                AddFilesTwoWaySynchronizationTasks(syncId, new NewFilesBackupParams(), true, localPath);
                // This is set whenever the call returns, including when AddSynchronizationTasks
                // logged and swallowed one of its caught exceptions for this path.
                DefaultTwoWayLocalPath = localPath;
            }
            catch (Exception e)
            {
                // Every failure is only logged, so callers cannot tell whether the default task
                // was added.
                _logger.Error(e);
            }
        }

        public void AddFilesTwoWaySynchronizationTasks(long parentId, NewFilesBackupParams parameters, 
            bool synchronizeContent, params IBardLocalPath[] localPaths)
        {
            AddSynchronizationTasks(parentId, parameters, new TwoWaySynchronizationTaskStrategy(this), synchronizeContent, localPaths);
        }

        /// <summary>
        /// Each strategy decides how the remote side of a new root is created.
        /// AttachSynchronizationAction does nothing unless a subclass overrides it.
        /// </summary>
        private abstract class SynchronizationTaskStrategy
        {
            protected readonly TaskManagementFacade facade;
            public abstract SynchronizationType Synchronization { get; }
            public abstract void PerformSynchronizationAction(long databaseId, IDbAccessOptions options);

            protected SynchronizationTaskStrategy(TaskManagementFacade facade)
            {
                this.facade = facade;
            }

            public virtual void AttachSynchronizationAction(long databaseId)
            {

            }
        }

        private class TwoWaySynchronizationTaskStrategy : SynchronizationTaskStrategy
        {
            public TwoWaySynchronizationTaskStrategy(TaskManagementFacade facade) : base(facade) { }
            public override SynchronizationType Synchronization => SynchronizationType.TwoWay;

            /// <summary>
            /// SynchronizeToIBard calls this when creating the remote root fails because the root
            /// already exists, so an existing remote root is reused instead of being created twice.
            /// </summary>
            public override void AttachSynchronizationAction(long databaseId)
            {
                var addAction = facade._remoteActionsFactory.AttachTwoWaySynchronizationRootAction(databaseId);

                // The session is disposed as soon as its single action completes.
                using(var session = facade._rsyncConnector.CreateSingleActionSession())
                {
                    session.PerformAction(addAction);
                }
            }

            public override void PerformSynchronizationAction(long databaseId, IDbAccessOptions options)
            {
                // The databaseId is the remote parent or folder id that becomes the two-way root.
                var addAction = facade._remoteActionsFactory.CreateAddTwoWaySynchronizationRootAction(databaseId);

                using(var session = facade._rsyncConnector.CreateSingleActionSession())
                {
                    session.PerformAction(addAction);
                }

            }
        }

        private void AddSynchronizationTasks(long parentId, 
            NewFilesBackupParams parameters,
            SynchronizationTaskStrategy taskStrategy, 
            bool synchronizeContent, 
            params IBardLocalPath[] localPaths)
        {
            // Each path gets its own source connection, which is disposed at the end of that
            // path's iteration.
            foreach (var localPath in localPaths)
            {
                using (var source = _sourceAccess.CreateConnection(localPath))
                {
                    if (!synchronizeContent)
                    {
                        // Without content synchronization a filter is required. A null FilterId is
                        // looked up as id 0, and a filter without data throws NotFoundException.
                        // That throw sits outside the try, so it aborts all remaining paths.
                        var filter = _synchronizationDB.GetFilter(parameters.FilterId ?? 0);

                        if (filter.FilterData == null)
                            throw new NotFoundException($"Filter with id = {parameters.FilterId} doesn't exist");

                        // A path that the filter rejects is skipped without being registered.
                        if (!filter.Allow(localPath, source.GetInfo(localPath)))
                        {
                            continue;
                        }
                    }
                    

                    try
                    {
                        bool direct = SynchronizeToIBard(parentId, localPath, parameters, source, taskStrategy, synchronizeContent);
                        if (!direct)
                        {
                            break;
                        }


                        // The root is read back from the database. If it is missing, the schedule
                        // and filter steps and the background registration are all skipped for
                        // this path.
                        ISynchronizationRoot root = _synchronizationDB.GetRootNode(localPath);
                        if (root == null)
                            continue;

                        if (parameters.ScheduleId.HasValue)
                            _synchronizationDB.SetSchedule(root, parameters.ScheduleId.Value, _dbOptionsProvider.CreateOptions());

                        if (parameters.FilterId.HasValue)
                        {
                            _synchronizationDB.SetFilter(root, parameters.FilterId.Value, null);
                        }

                        // The background manager only learns of the root after it has been stored
                        // in the database.
                        _backgroundSynchronization.AddSynchronizationRoot(localPath, true, taskStrategy.Synchronization);
                    }
                    catch (AddToSynchronizedDirectoryException e)
                    {
                        _logger.Error(e);
                        // This exception and OverwriteSynchronizedElementsException are logged and
                        // rethrown, which stops processing of the remaining paths.
                        throw;
                    }
                    catch (OverwriteSynchronizedElementsException e)
                    {
                        _logger.Error(e);
                        throw;
                    }
                    catch (TargetFolderContainsSynchronizedElementsException e)
                    {
                        // This exception and the ones caught below are only logged, so the loop
                        // moves on to the next path. This includes
                        // FolderContainsSynchronizedElementsException thrown by
                        // SynchronizeToIBard's overlap check.
                        _logger.Error(e);
                        
                    }
                    catch (EncryptionKeyNotFound e)
                    {
                        _logger.Error(e);
                    }
                    catch (System.IO.IOException e)
                    {
                        _logger.Error(e);
                    }
                    catch (SynchronizationSubtreeIsLockedException e)
                    {
                        _logger.Error(e);
                    }
                    catch (FolderContainsSynchronizedElementsException e)
                    {
                        _logger.Error(e);
                    }
                }
            }
        }

        private bool SynchronizeToIBard(long parentId, 
            IBardLocalPath localPath,
            NewFilesBackupParams parameters,
            ISourceConnection connection,
            SynchronizationTaskStrategy taskStrategy,
            bool synchronizationContent)
        {
            // A new path is rejected when it equals an existing root or is an ancestor of one. For
            // example, with an existing root C:\A\B, adding C:\A throws. Adding C:\A\B\C is not
            // caught by this loop.
            var synchronizationRoots = _synchronizationDB.GetRootElements();
            foreach (var root in synchronizationRoots)
            {
                if (localPath.IsAncestorOf(root.LocalPath) || root.LocalPath == localPath)
                {
                    throw new FolderContainsSynchronizedElementsException();
                }        
            }

            // Without content synchronization a new remote folder or file is created under
            // parentId instead of reusing parentId itself.
            if (!synchronizationContent)
            {
                NoOverwriteAddToSynchronization(parentId, localPath, parameters, connection, taskStrategy);
                return true;
            }
            
            // The content-synchronized root is recorded under a fixed visual path rather than one
            // derived from the local name.
            var visualPath = IBardVisualRemotePath.Wrap("IBARD://?udir/IBARD Sync");
            try
            {
                // The first attempt creates the remote two-way root at parentId. If it already
                // exists, the catch attaches to it instead.
                taskStrategy.PerformSynchronizationAction(parentId, _dbOptionsProvider.CreateOptions());
            }
            catch(SynchronizationRootAlreadyExistsException)
            {
                taskStrategy.AttachSynchronizationAction(parentId);
            }

            var remoteFileDescription = new RemoteFileDescription(parameters.EncryptionType, parameters.CompressPackages, false);

            // The root is stored with status Initial and the current time. No schedule is passed
            // here; AddSynchronizationTasks sets it afterwards.
            _synchronizationDB.AddToSynchronizationAsRoot(localPath, visualPath,
                connection.GetInfo(localPath), remoteFileDescription, parameters.ForceVSS,
                LastTransferStatus.Initial, DateTime.Now, parentId, null, null, false, parameters.FilterId, null, null);

            return true;
        }

        private void NoOverwriteAddToSynchronization(long parentId, IBardLocalPath localPath,
            NewFilesBackupParams parameters,
            ISourceConnection connection, SynchronizationTaskStrategy taskStrategy)
        {
            // A local directory becomes a new remote folder. Anything else becomes an empty remote
            // file created by the damaged-file action.
            var localStatus = connection.GetStatus(localPath);
            IRemoteAction firstAction = null;
            // The value -1 stays in place unless the action raises IdAssigned while it runs in the
            // session below.
            long databaseId = -1;

            if (localStatus == LocalElementStatus.LocalDirectory)
            {
                var addAction = _remoteActionsFactory.CreateAddNewFolderAction(
                    parentId, localPath.GetFileName(),
                    parameters.EncryptionType);

                // The handler captures the remote id of the new folder, which the strategy and the
                // database record use afterwards.
                addAction.IdAssigned += (sender, e) =>
                {
                    databaseId = e.Id;
                };
                firstAction = addAction;
            }
            else
            {
                var addAction = _remoteActionsFactory.CreateEmptyDamagedFileAction(
                    parentId, localPath.GetFileName(),
                    parameters.EncryptionType);
                
                addAction.IdAssigned += (sender, e) =>
                {
                    databaseId = e.Id;
                };

                firstAction = addAction;
            }

            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                // Performing the action is what raises IdAssigned, so databaseId is only valid
                // after this block.
                session.PerformAction(firstAction);
            }

            // The two-way root is created on the newly made remote element, not on parentId.
            taskStrategy.PerformSynchronizationAction(databaseId, _dbOptionsProvider.CreateOptions());

            var remoteFileDescription = new RemoteFileDescription(parameters.EncryptionType, parameters.CompressPackages, false);

            var visualPath = IBardVisualRemotePath.Wrap("IBARD://?udir/" + localPath.GetFileName());

            // This root is stored as already synchronized with DateTime.MinValue as its time and
            // with the schedule applied directly. This differs from the content path, which stores
            // Initial and the current time.
            _synchronizationDB.AddToSynchronizationAsRoot(localPath, visualPath,
                connection.GetInfo(localPath), remoteFileDescription, parameters.ForceVSS,
                LastTransferStatus.Synchronized, DateTime.MinValue, databaseId, parameters.ScheduleId,
                null, false, parameters.FilterId, null, null);
        }
    }
}
