/*
 * Builds synchronization requests and observed roots, and hands each request the shared root
 * collection and the observer helper. Active and changes-tree requests first mark their path in
 * the local database as under active synchronization; two-way update requests do not. The helper
 * and the active observer are supplied after construction, through the ObserverHelper setter and
 * Init.
 */
using System;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using Synchronization.ObserversCommon.SynchronizationRequests;

namespace Synchronization.ObserversCommon
{
    public class SynchronizationObjectFactory
    {
        private ObserverHelper _observerHelper;
        private readonly ObservedRootCollection<ObservedRoot> _currentGlobalCollection;
        private readonly ISynchronizationDatabase _localDatabase;
        private ActiveSearchFSObserver _activeObserver;
        private readonly IDbOptionsProvider _dbOptionsProvider;

        /// <summary>
        /// Write-only. Active and changes-tree request constructors throw on a null helper, so this
        /// must be set before either of those is created.
        /// </summary>
        public ObserverHelper ObserverHelper
        {
            set { _observerHelper = value; }
        }

        public SynchronizationObjectFactory(ISynchronizationDatabase localDatabase,
            ObservedRootCollection<ObservedRoot> currentGlobalCollection, IDbOptionsProvider dbOptionsProvider)
        {
            _currentGlobalCollection = currentGlobalCollection;
            _localDatabase = localDatabase;
            _dbOptionsProvider = dbOptionsProvider;
        }

        /// <summary>
        /// Stores the observer that later active requests use to queue their searches.
        /// </summary>
        public void Init(ActiveSearchFSObserver activeObserver)
        {
            _activeObserver = activeObserver;
        }

        public ActiveSynchronizationRequest CreateActiveSynchronizationRequest(IBardLocalPath localPath)
        {
            // The active-sync flag is written to the database before the request object is built.
            EnableSynchronizationProtection(localPath);
            return new ActiveSynchronizationRequest(localPath, _observerHelper, _currentGlobalCollection,
                _activeObserver);
        }

        public ChangesTreeAdditionalRequest CreateChangesTreeRequest(IBardLocalPath localPath, IQuickFSTree fsTree,
            DateTime synchronizationTime)
        {
            EnableSynchronizationProtection(localPath);
            return new ChangesTreeAdditionalRequest(localPath, fsTree, _observerHelper, _currentGlobalCollection);
        }

        public TwoWayUpdateRequest CreateTwoWayUpdateRequest(IBardLocalPath localPath, IQuickFSTree changesTree,
            DateTime synchronizationTime, System.Collections.Generic.IDictionary<long, FileRevision> revisions)
        {
            return new TwoWayUpdateRequest(localPath, _observerHelper, changesTree, revisions,
                _currentGlobalCollection);
        }

        /// <summary>The method creates workable root object</summary>
        public ObservedRoot CreateObservedRoot(IBardLocalPath localPath, SynchronizationType synchronizationType)
        {
            // Each root gets the factory's database and options provider.
            return new ObservedRoot(_localDatabase, localPath, synchronizationType, _dbOptionsProvider);
        }

        private void EnableSynchronizationProtection(IBardLocalPath localPath)
        {
            _localDatabase.UpdateActiveSyncFlag(localPath, true);
        }
    }
}
