/*
 * Resumes an interrupted rename of a synchronized element across three places: the local file
 * system, the backend, and the synchronization database. The old local path, the new name and the
 * source remote path are serialized. The source subtree handle is not serialized and is reacquired
 * in Initialize from the remote path. Recover checks where the new name already exists and, if the
 * rename reached at least one of the file system or the backend, completes the missing steps. It
 * then re-registers the background root under the new path.
 */
using Helpers;
using System;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.GarraNia;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.LocalDBManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;

namespace HighLevel.RecoveryInfo
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.ConnectionEstablished |
                                             CrashRecoveryCycleType.AfterUnauthorizedSystemLogout)]
    public class RenameRecoveryInfo : IBardCrashRecoveryInfo
    {
        /// <summary>
        /// These three fields survive serialization and are all Recover needs to rebuild the
        /// handles.
        /// </summary>
        private readonly string _newName;
        private readonly IBardLocalPath _oldLocalPath;
        private readonly IBardVisualRemotePath _sourceRemotePath;

        /// <summary>
        /// Null after deserialization until Initialize acquires the subtree lock again.
        /// </summary>
        [NonSerialized]
        private ISynchronizationDatabaseSubtreeHandle _sourceSubtreeHandle;

        public ISynchronizationDatabaseSubtreeHandle SourceSubtreeHandle
        {
            get
            {
                return _sourceSubtreeHandle;
            }
        }

        /// <summary>
        /// Re-exposes the base class's target handle under this type.
        /// </summary>
        public ISynchronizationDatabaseSubtreeHandle TargetSubtreeHandle
        {
            get
            {
                return base.TargetSubtreeHandle;
            }
        }

        public RenameRecoveryInfo(ISynchronizationDatabaseSubtreeHandle sourceSubtree, 
            ISynchronizationDatabaseSubtreeHandle targetSubtree, IBardLocalPath oldLocalPath, string newName)
            : base(targetSubtree)
        {
            // oldLocalPath is required because Recover derives the new path from its parent.
            // sourceSubtree is dereferenced below for its RemotePath, so it must be non-null as
            // well.
            if (oldLocalPath == null)
            {
                throw new ArgumentNullException("oldLocalPath");
            }

            _sourceSubtreeHandle = sourceSubtree;
            _sourceRemotePath = sourceSubtree.RemotePath;
            _newName = newName;
            _oldLocalPath = oldLocalPath;
        }

        public override void Initialize(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
        {
            // A directly constructed instance already holds the handle. A deserialized one takes
            // the subtree operation lock by remote path before base initialization runs.
            if (_sourceSubtreeHandle == null)
            {
                _sourceSubtreeHandle = configuration.SynchronizationHandlesManager.AcquireSubtreeOperationLock(_sourceRemotePath);
            }
            base.Initialize(configuration, loggedUserContext);
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // The first handle is opened on the source remote path, and the second on the target
            // remote path. A non-null second handle means the renamed element already exists on
            // the backend.
            using (var synchronizationTargetHandle = Configuration.UserQueriesFacade.GetFileSystemHandle(_sourceRemotePath))
            using (var handle = Configuration.UserQueriesFacade.GetFileSystemHandle(TargetSubtreeHandle.RemotePath))
            {
                bool targetInBackend = false;
                bool targetInDatabase = false;
                bool targetExistsInFileSystem = false;

                if (handle != null)
                {
                    targetInBackend = true;
                }

                // Example: old path C:\Data\Old with new name New gives C:\Data\New, the same
                // parent combined with the new name.
                IBardLocalPath newLocalPath = _oldLocalPath.GetParent().Combine(_newName);
                using (var connection = Configuration.AccessManager.CreateConnection(_oldLocalPath))
                {
                    targetExistsInFileSystem = connection.Exists(newLocalPath);
                }

                ISynchronizedElement data;
                if (Configuration.SynchronizationDatabase.TryGetElementData(newLocalPath, out data))
                {
                    targetInDatabase = true;
                }

                // If the rename reached neither the file system nor the backend, nothing is
                // replayed. The entry is still removed below.
                if (targetExistsInFileSystem || targetInBackend)
                {
                    // Local move, done only when the backend already has the new name.
                    if (!targetExistsInFileSystem)
                    {
                        using (var connection = Configuration.AccessManager.CreateConnection(_oldLocalPath))
                        {
                            connection.Move(_oldLocalPath, newLocalPath);
                        }
                    }

                    if (!targetInBackend)
                    {
                        // The backend rename uses the database id of the element at the source
                        // remote path. That element's DatabaseId must therefore have a value.
                        IRemoteAction renameFileAction = Configuration.ActionsAbstractFactory.CreateChangeFileNameAction(synchronizationTargetHandle.GetElement().DatabaseId.Value, _newName);
                        using(var remoteActionSession = Configuration.RsyncConnector.CreateSingleActionSession())
                        {
                           remoteActionSession.PerformAction(renameFileAction);
                        }
                    }

                    // Updates the database subtree from the old path to the new one only when the
                    // new path has no database entry yet.
                    if (!targetInDatabase)
                    {
                        _sourceSubtreeHandle.RenameTo(TargetSubtreeHandle, _oldLocalPath, newLocalPath);
                    }

                    // The background root is removed and re-added so that synchronization follows
                    // the new local path.
                    Configuration.BackgroundSynchronizationManager.RemoveSynchronizationRoot(_oldLocalPath);
                    Configuration.BackgroundSynchronizationManager.AddSynchronizationRoot(newLocalPath);
                }

                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }
        }

        public override void Dispose()
        {
            // The base is disposed first. Nulling the handle afterwards makes a second Dispose
            // skip it.
            base.Dispose();
            if (_sourceSubtreeHandle == null)
            {
                return;
            }

            _sourceSubtreeHandle.Dispose();
            _sourceSubtreeHandle = null;
        }

        public override string ToString()
        {
            return string.Format("RenameRecoveryInfo [OldPath = {0}, NewName = {1}]", _oldLocalPath, _newName);
        }
    }
}
