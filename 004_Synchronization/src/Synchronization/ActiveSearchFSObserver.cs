/*
 * Active-search observer that builds a changes tree for a path by querying its source through a
 * connection. It accepts every observed root. When upgrading from schema version 0 or 1, it queues
 * an active synchronization request for each root element in the database. EnqueueRequests finds
 * each observed root that equals or contains the path and runs EnqueueActiveSynchronizations for
 * it. That method opens a connection using any stored credentials, then either adds a one-way
 * changes-tree request to the root or passes two-way roots to the helper's TWS builder.
 * SynchronizationRequestEventArgs carries one extra request for event handlers.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.RemoteActions;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using JalraNia.HighLevelLogic.ErrorHandling;
using GarraNia.Paths;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.ErrorHandling;
using Synchronization.ObserversCommon.SynchronizationRequests;
using Synchronization.PassiveObservers;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers;

namespace Synchronization
{
    /// <summary>
    /// Wraps one additional request; the property has a private setter, is set only by the
    /// constructor, and the constructor accepts null.
    /// </summary>
    internal class SynchronizationRequestEventArgs : EventArgs
    {
        public ISynchronizationRequest AdditionalRequest { get; private set; }

        public SynchronizationRequestEventArgs(ISynchronizationRequest additionalRequest)
        {
            AdditionalRequest = additionalRequest;
        }
    }

    internal class ActiveSearchFSObserver : FSObserver
    {
        private readonly SynchronizationObjectFactory _factory;
        private readonly ObservedRootCollection<ObservedRoot> _allRoots;
        private readonly ISourceAccessManager _sourceAccessManager;
        private readonly CoreStructure.FunctionalSubsystems.CredentialsStore.ICredentialsStore _credentialsStore;

        private readonly Guid _objectId = Guid.NewGuid();



        public ActiveSearchFSObserver(ISynchronizationDatabase localDatabase, IErrorHandler errorHandler,
                                      ObserverHelper observerHelper,
                                      SynchronizationObjectFactory globalFactory,
                                      ObservedRootCollection<ObservedRoot> allRoots,
                                      ISourceAccessManager sourceAccessManager,
                                      CoreStructure.FunctionalSubsystems.CredentialsStore.ICredentialsStore credentialsStore,
                                      ILoggedUserContext loggedUserContext)
            : base(localDatabase, errorHandler, observerHelper, loggedUserContext)
        {
            this._factory = globalFactory;
            this._allRoots = allRoots;
            this._sourceAccessManager = sourceAccessManager;
            this._credentialsStore = credentialsStore;
        }

        protected override bool CanObserve(ObservedRoot localPath)
        {
            // Every root is accepted whatever its synchronization type; the branching happens
            // later, in EnqueueActiveSynchronizations.
            return true;
        }

        public override void OnVersionChange(int oldVersion)
        {
            // Runs only when the old version is 0 or 1; for any other old version nothing is
            // queued. Each database root element gets one active request built from its local
            // path.
            if (oldVersion == 0 || oldVersion == 1)
            {
                foreach (var synchronizationRoot in SynchronizationDatabase.GetRootElements())
                {
                    ObserverHelper.OnAddAdditionalRequest(_factory.CreateActiveSynchronizationRequest(synchronizationRoot.LocalPath));
                }
            }
        }

        public void HandleFailedSynchronizations(ITransferToken token)
        {

        }

        public override void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode)
        {
            // The mode argument is not consulted. The callback runs for every observed root, so
            // with nested roots C:\A and C:\A\B the path C:\A\B\x matches both, and
            // EnqueueActiveSynchronizations runs twice for the same path.
            OnAllObservedRoots(observedRoot =>
            {
                if (localPath == observedRoot.LocalPath || observedRoot.LocalPath.IsAncestorOf(localPath))
                {
                    EnqueueActiveSynchronizations(localPath);
                }
            });
        }

        /// <summary>
        /// Builds quick tree using active search and enqueues new request for it
        /// </summary>
        public void EnqueueActiveSynchronizations(IBardLocalPath localPath)
        {
            // The result is dereferenced without a null check, so the path must lie under a root
            // in the shared collection.
            ObservedRoot observedRoot = _allRoots.GetRootForPath(localPath);
            CoreStructure.FunctionalSubsystems.CredentialsStore.Credentials credentials = null;
            // Credentials are looked up only when the root node carries a CredentialsId; otherwise
            // null is passed to CreateConnection.
            if (observedRoot.RootNode.CredentialsId.HasValue)
            {
                credentials =_credentialsStore.TryFindCredentials(observedRoot.RootNode.CredentialsId.Value);
            }
            // The connection is disposed at the end of the block, after tree building and request
            // creation have both used it.
            using (ISourceConnection sourceHelper = _sourceAccessManager.CreateConnection(localPath, credentials))
            {
                if (observedRoot.SynchronizationType == SynchronizationType.OneWayFromSource)
                {
                    // For one-way-from-source roots, the helper builds the tree from a new
                    // PathBasedQuickFsTree over this connection. The result becomes a changes-tree
                    // request stamped with local time and added to the root.
                    IQuickFSTree tree = ObserverHelper.BuildActiveChangesTree(observedRoot,
                        localPath, null, new PathBasedQuickFsTree(sourceHelper, localPath, null), sourceHelper);
                    ISynchronizationRequest request = _factory.CreateChangesTreeRequest(localPath, tree, DateTime.Now);
                    observedRoot.AddSynchronizationRequest(request);
                }
                else
                {
                    // Every other type goes to the TWS builder with false as its flag; in this
                    // branch the method itself adds no request to the root.
                    ObserverHelper.BuildActiveChangesTreeTWS(observedRoot, localPath, false, new PathBasedQuickFsTree(sourceHelper, localPath, null), sourceHelper);
                }
            }
        }
    }
}
