/*
 * Hands out path locks over one tree of remote paths, and a handle for working on one subtree of
 * the synchronization database. Each acquire method builds a descriptor of its kind and offers it
 * to the shared VirtualFilesystemLocksManager, which grants it as an IDisposable or refuses it. A
 * refused user-operation lock throws. A granted upload waits for related walkers. Walker and
 * download acquisition return null when refused, so callers must test the result. Disposing the
 * returned object removes the lock from the tree.
 */
using System;

using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;

using Helpers;

using GarraNia.Paths;

namespace HighLevel.SynchronizationDatabaseWrapper
{
    public class SynchronizationDatabaseHandlesManager : ISynchronizationDatabaseHandlesManager
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        /// <summary>
        /// There is one lock set per manager instance, so locks only conflict with others taken
        /// through the same manager.
        /// </summary>
        private readonly VirtualFilesystemLocksManager _treeLocks = new VirtualFilesystemLocksManager();
        protected readonly ILoggedUserContext loggedUserContext;

        public SynchronizationDatabaseHandlesManager(ISynchronizationDatabase synchronizationDatabase, ILoggedUserContext loggedUserContext)
        {
            _synchronizationDatabase = synchronizationDatabase;
            this.loggedUserContext = loggedUserContext;
        }

        public IBardLocalPath GetLocalPath(IBardVisualRemotePath remotePath)
        {
            return _synchronizationDatabase.GetLocalPath(remotePath, null);
        }

        public ISynchronizationDatabaseSubtreeHandle AcquireSubtreeOperationLock(IBardVisualRemotePath remotePath)
        {
            // Throws if a conflicting lock is held. Otherwise the returned keeper is owned by the
            // handle and released by its Dispose.
            var pathLockKeeper = UserOperationLockDescriptor.TryAcquireOn(_treeLocks, remotePath, loggedUserContext.GetLogger());
            return new SubtreeHandle(_synchronizationDatabase, pathLockKeeper, remotePath);
        }

        public IDisposable AcquireSynchronizationWalkerElementLock(IBardVisualRemotePath remotePath)
        {
            // Null when refused. A new walker is never refused by walkers created on the calling
            // thread.
            return _treeLocks.TryAcquireLock(new SynchronizationWalkerLockDescriptor(remotePath, loggedUserContext.GetLogger()));
        }

        public IDisposable AcquireDownloadTransferLock(IBardVisualRemotePath remotePath)
        {
            return _treeLocks.TryAcquireLock(new DownloadTransferLockDescriptor(remotePath, loggedUserContext.GetLogger()));
        }

        public IDisposable AcquireUploadTransferLock(IBardVisualRemotePath remotePath)
        {
            // A granted upload waits, outside the list lock, for the related walkers it found.
            var lockDescriptor = new UploadTransferLockDescriptor(remotePath, loggedUserContext.GetLogger());
            // Null when refused, and then there is nothing to wait for.
            var pathLockKeeper = _treeLocks.TryAcquireLock(lockDescriptor);
            if (pathLockKeeper != null)
                lockDescriptor.WaitForBlockers();
            return pathLockKeeper;
        }

        /// <summary>
        /// Deriving from MarshalByRefObject lets code in another application domain use the handle
        /// through a proxy.
        /// </summary>
        private class SubtreeHandle : MarshalByRefObject, ISynchronizationDatabaseSubtreeHandle
        {
            private readonly IDisposable _pathLockKeeper;
            private readonly ISynchronizationDatabase _synchronizationDatabase;

            public SubtreeHandle(ISynchronizationDatabase synchronizationDatabase, IDisposable pathLockKeeper, IBardVisualRemotePath remotePath)
            {
                _pathLockKeeper = pathLockKeeper;
                _synchronizationDatabase = synchronizationDatabase;
                RemotePath = remotePath;
            }

            public void RenameTo(ISynchronizationDatabaseSubtreeHandle targetSubtree, IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath)
            {
                throw new NotImplementedException();
            }

            public void Create(IBardLocalPath localPath, IFSInfo localInfo, CoreStructure.RemoteCommunication.RemoteFileDescription remoteFileDescription, bool forceVSS, long? databaseId, long? scheduleId, int? credentialsId, long? filterId, bool twoWaySync = false)
            {
                // Registers the local path as a new synchronization root at this handle's remote
                // path. It starts with Initial transfer status and DateTime.MinValue as the last
                // transfer time.
                _synchronizationDatabase.AddToSynchronizationAsRoot(localPath, RemotePath, localInfo, remoteFileDescription, forceVSS, BaseStructures.LastTransferStatus.Initial, DateTime.MinValue, databaseId, scheduleId, credentialsId, twoWaySync, filterId, null, null);
            }
            public IBardVisualRemotePath RemotePath { get; }

            public void Dispose()
            {
                // Releases the subtree lock. A second Dispose is ignored by the ResourceKeeper
                // behind it.
                _pathLockKeeper.Dispose();
            }
        }
    }
}
