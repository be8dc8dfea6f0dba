/*
 * Completes or rolls back registering a local folder as a synchronization root whose target lives
 * on the backend. Recover checks two things: whether the target remote path exists, and whether
 * the local path is already a root in the synchronization database. If the target is missing, the
 * local path is taken out of synchronization. If the target exists but the local root does not,
 * the backend element is made a two-way root if needed and the local subtree entry is created.
 * Whenever the target exists, the root is registered with the background synchronization manager.
 */
using System;
using System.Runtime.Serialization;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;

namespace HighLevel.RecoveryInfo
{
    /// <summary>
    /// This recovery info allows us to re-execute the synchronization of the new root to 
    /// our Remote IBard client in case the operation was interrupted.
    /// </summary>
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterUnauthorizedSystemLogout |
                                             CrashRecoveryCycleType.ConnectionEstablished)]
    public class SynchronizationToIBardRecoveryInfo : IBardLocalCrashRecoveryInfo
    {
        /// <summary>
        /// OptionalField lets older serialized data without this field deserialize, leaving it
        /// false.
        /// </summary>
        [OptionalField]
        private readonly bool _isSynchronizeContent;

        public bool IsSynchronizeContent
        {
            get { return _isSynchronizeContent; }
        }

        /// <summary>
        /// The remaining settings are passed to the base entry, which exposes them as
        /// LocalSourcePath, CompressPackages and ForceVSS.
        /// </summary>
        public SynchronizationToIBardRecoveryInfo(ISynchronizationDatabaseSubtreeHandle targetSubtreeHandle,
            IBardLocalPath localSourcePath, bool compressPackages, bool forceVSS, bool isSynchronizeContent)
            : base(targetSubtreeHandle, localSourcePath, compressPackages, forceVSS)
        {
            _isSynchronizeContent = isSynchronizeContent;
        }

        /// <summary>
        /// Decides from the backend and local database how far root registration got, completes the
        /// missing part, then registers the background root when the backend target exists.
        /// </summary>
        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // Gathered first and then used to choose between rollback and completion.
            bool targetExistsInFileSystem = false;
            bool isLocalRootInMedusa = false;

            using (var handle = Configuration.UserQueriesFacade.GetFileSystemHandle(TargetRemotePath))
            using (var connection = Configuration.AccessManager.CreateConnection(LocalSourcePath))
            {
                IFileSystemElement element = null;

                // A null handle means the target was never created on the backend.
                if (handle != null)
                {
                    targetExistsInFileSystem = true;
                    element = handle.GetElement();
                }

                // Linear scan over all roots, matching on local path equality.
                foreach (ISynchronizationRoot root in Configuration.SynchronizationDatabase.GetRootElements())
                {
                    if (root.LocalPath == LocalSourcePath)
                    {
                        isLocalRootInMedusa = true;
                        break;
                    }
                }

                if (!targetExistsInFileSystem)
                {
                    // The synchronization check and the removal happen under one write lock, so no
                    // other writer changes the state between them.
                    using (IDatabaseLock isolationHandle = Configuration.SynchronizationDatabase.GetDatabaseWriteLock())
                    {
                        // Only a path that is still synchronized is removed. A path that was never
                        // added is left alone.
                        if (Configuration.SynchronizationDatabase.IsSynchronized(LocalSourcePath))
                        {
                            Configuration.SynchronizationDatabase.RemoveFromSynchronization(LocalSourcePath, isolationHandle);
                        }
                    }
                }
                //Target was successfully created on the Backend, but something went wrong with the
                // local database on the client
                else if (!isLocalRootInMedusa)
                {
                    // The backend element is marked as a two-way root first, unless it already
                    // reports being synchronized.
                    if (!element.IsSynchronized)
                    {
                        IRemoteAction addSynchronizationRootAction = Configuration.ActionsAbstractFactory.CreateAddTwoWaySynchronizationRootAction(element.DatabaseId.Value);
                        using (var remoteActionSession = Configuration.RsyncConnector.CreateSingleActionSession())
                        {
                            remoteActionSession.PerformAction(addSynchronizationRootAction);
                        }
                    }

                    // The local subtree is created from the backend element's encryption and
                    // database id, plus the stored compression and VSS flags, with no database
                    // parent.
                    TargetSubtreeHandle.Create(LocalSourcePath, connection.GetInfo(LocalSourcePath),
                                                      new RemoteFileDescription(element.Encryption, CompressPackages,
                                                                                isDirectory: true),
                                                      ForceVSS, element.DatabaseId.Value, databaseParent: null,
                                                      width: null /*width defaultable*/, textLogEnabled: true);
                }

                // A target never created on the backend leaves no root to register.
                if (targetExistsInFileSystem)
                    Configuration.BackgroundSynchronizationManager.AddSynchronizationRoot(LocalSourcePath, isSave: true,
                        synchronizationType: SynchronizationType.TargetRoot);

                // The entry is removed on every path that returns normally.
                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }
        }

        public override string ToString()
        {
            return string.Format("SynchronizationToIBardRecoveryInfo [CompressPackages = {0}, LocalSourcePath = {1}]",
                CompressPackages, LocalSourcePath);
        }
    }
}
