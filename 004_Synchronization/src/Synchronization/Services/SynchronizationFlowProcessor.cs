/*
 * Provides the separate steps of one synchronization pass over a local path under an observed
 * root. These steps are: deciding whether an active synchronization request has to be queued,
 * letting the observer chain enqueue its requests, satisfying chosen request types through
 * ISynchronizationRequestProcessor, refreshing the root's cache, and walking the change tree
 * through ObserverHelper. Each public method is a single step, and the caller decides their order.
 * The only stored state it changes is the root's backup counter in the synchronization database.
 * OneWay roots get extra info logging.
 */
using System;
using System.Linq;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using NLog;
using Synchronization.Constants;
using Synchronization.Interfaces;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using Synchronization.ObserversCommon.SynchronizationRequests;
using Synchronization.PassiveObservers;

namespace Synchronization.Services
{
    public class SynchronizationFlowProcessor : ISynchronizationFlowProcessor
    {
        private readonly ILogger _logger;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ISynchronizationRequestProcessor _synchronizationRequestProcessor;

        public SynchronizationFlowProcessor(
            ILogger logger,
            ISynchronizationDatabase synchronizationDatabase,
            ISynchronizationRequestProcessor synchronizationRequestProcessor)
        {
            // Every dependency is required, and a null one throws ArgumentNullException.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _synchronizationDatabase = synchronizationDatabase ??
                                       throw new ArgumentNullException(nameof(synchronizationDatabase));
            _synchronizationRequestProcessor = synchronizationRequestProcessor ??
                                               throw new ArgumentNullException(nameof(synchronizationRequestProcessor));
        }

        public void ProcessActiveSynchronizationRequests(
            IBardLocalPath localPath,
            ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup,
            ITransferToken transferToken,
            FileStateMonitor monitor,
            SynchronizationObjectFactory globalFactory,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // When ForceHashsum is true the || short-circuits, so ShouldCheckSynchronizeActively
            // is not called and the backup counter is neither changed nor saved on that pass. No
            // second active request is added when one already exists for the same local path.
            if ((synchronizedRoot.RootNode.ForceHashsum || ShouldCheckSynchronizeActively(synchronizedRoot.RootNode)) &&
                !synchronizedRoot.SynchronizationRequests.Any(x =>
                    x is ActiveSynchronizationRequest && x.LocalPath == localPath))
            {
                if (synchronizedRoot.SynchronizationType == SynchronizationType.OneWay)
                    _logger.Info("{message}", "Adding synchronization request");
                synchronizedRoot.AddSynchronizationRequest(globalFactory.CreateActiveSynchronizationRequest(localPath));
            }

            // Runs whether or not a request was just added, and it is limited to
            // ActiveSynchronizationRequest, so earlier pending active requests are processed too.
            _synchronizationRequestProcessor.SatisfyRequests(localPath, synchronizedRoot, transferGroup, transferToken,
                monitor, new[] { typeof(ActiveSynchronizationRequest) }, pathExistenceCheckCache);
        }

        public void EnqueueObserverRequests(
            IBardLocalPath localPath,
            SyncNowMode mode,
            FileStateMonitor monitor,
            FSObserver observerChain,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // Walks the chain as a linked list through Next, so each observer enqueues in turn,
            // and a null chain does nothing.
            var currentObserver = observerChain;
            while (currentObserver != null)
            {
                currentObserver.EnqueueRequests(localPath, mode, monitor, pathExistenceCheckCache);
                currentObserver = currentObserver.Next;
            }
        }

        public void ProcessOneWaySynchronizationRequests(
            IBardLocalPath localPath,
            ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup,
            ITransferToken transferToken,
            FileStateMonitor monitor)
        {
            // Only OneWay roots are processed here; for any other type this call does nothing.
            if (synchronizedRoot.SynchronizationType == SynchronizationType.OneWay)
            {
                _logger.Info("{message} {types}", "SatisfyRequests started for oneway synchronization",
                    nameof(ActiveSynchronizationRequest));
                _synchronizationRequestProcessor.SatisfyRequests(localPath, synchronizedRoot, transferGroup,
                    transferToken, monitor, new[] { typeof(ActiveSynchronizationRequest) });
            }
        }

        public void ProcessAdditionalRequests(
            IBardLocalPath localPath,
            ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup,
            ITransferToken transferToken,
            FileStateMonitor monitor)
        {
            // Restricted to ChangesTreeAdditionalRequest and TwoWayUpdateRequest, and unlike the
            // active path no PathExistenceCheckCache is passed.
            _synchronizationRequestProcessor.SatisfyRequests(localPath, synchronizedRoot, transferGroup, transferToken,
                monitor, new[] { typeof(ChangesTreeAdditionalRequest), typeof(TwoWayUpdateRequest) });
        }

        public void UpdateRootCache(ObservedRoot synchronizedRoot)
        {
            // The first argument is always true, and the second is true only for PassiveObserved
            // roots.
            synchronizedRoot.UpdateWithCache(true,
                synchronizedRoot.SynchronizationType == SynchronizationType.PassiveObserved);
        }

        public void ExecuteSynchronization(
            IBardLocalPath localPath,
            ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup,
            ITransferToken transferToken,
            BackupDiffsWithUploadTasks backupDiffsWithUploadTasks,
            FileStateMonitor monitor,
            ObserverHelper observerHelper)
        {
            if (synchronizedRoot.SynchronizationType == SynchronizationType.OneWay)
                _logger.Info("{message}", "SynchronizeNow iterating changes Tree started");
            // The change tree is built from the local path and the root's ElementsCache, and the
            // monitor's RootNodeRemoteId identifies the remote root.
            observerHelper.SynchronizeNow(new LocalDBQuickFsTree(localPath, synchronizedRoot.ElementsCache), localPath, 
                synchronizedRoot, transferGroup, transferToken, backupDiffsWithUploadTasks, monitor.RootNodeRemoteId, monitor);
        }

        private bool ShouldCheckSynchronizeActively(ISynchronizationRoot synchronizedRoot)
        {
            // Reads the persisted counter, decides whether an active check is due, and writes the
            // counter back on every call, even when it did not change.
            var backupCounter = synchronizedRoot.BackupCounter;
            var result = false;
            // A counter equal to ActivelyRotChange, or a root with ActiveSyncNeeded set, resets
            // the counter to 0 and returns true.
            if (backupCounter == SynchronizationConstants.ActivelyRotChange || synchronizedRoot.ActiveSyncNeeded)
            {
                backupCounter = 0;
                result = true;
            }
            else if (!synchronizedRoot.TwoWaySync)
                backupCounter++;

            _synchronizationDatabase.UpdateBackupCounter(synchronizedRoot.TargetRemotePath, backupCounter);
            return result;
        }
    }
}
