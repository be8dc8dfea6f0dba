/*
 * Request that starts an active search of one local path. When satisfied, it asks the helper to
 * schedule an active run for when the bound group stops, then queues the search on the active
 * observer. Any failure other than user cancellation adds a new active request to the owning root.
 * The request is removed either way.
 */
using System;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using RsyncCommunication.Exceptions;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using UsnJorunalReader.Exceptions;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    public sealed class ActiveSynchronizationRequest : BaseSynchronizationRequest
    {
        private readonly ActiveSearchFSObserver _activeObserver;

        public ActiveSynchronizationRequest(IBardLocalPath localPath, ObserverHelper helper,
            ObservedRootCollection<ObservedRoot> currentGlobalCollection, ActiveSearchFSObserver activeObserver) :
            base(localPath, currentGlobalCollection, helper)
        {
            if (helper == null) throw new ArgumentNullException("helper");
            _activeObserver = activeObserver;
            _quickTree = new QuickFSTree();
            // The changes tree holds only the requested path, marked for active search.
            _quickTree.AddRootedPath(localPath, QuickTreeAction.ActiveSearch, null);
        }

        public override AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token,
            IFileBackupStateMonitor monitor, PathExistenceCheckCache pathExistenceCheckCache)
        {
            _observerHelper.ScheduleActiveWhenStopped(LocalPath, BoundedGroup);
            State = SynchronizationRequestState.BindedPending;
            try
            {
                _activeObserver.EnqueueActiveSynchronizations(LocalPath, monitor, pathExistenceCheckCache);
            } catch (UserCanceledException)
            {
                // User cancellation is passed on to the caller instead of being queued again.
                throw;
            } catch (Exception)
            {
                // Any other failure hands the path to a new request on the root that covers it.
                var root = _currentGlobalCollection.GetRootForPath(LocalPath);
                root.AddSynchronizationRequest(_observerHelper.GlobalFactory.CreateActiveSynchronizationRequest(LocalPath));
            }

            // Setting Completed disposes the request through the base State setter, which leaves
            // it Disposed.
            State = SynchronizationRequestState.Completed;
            return AfterSatisfactionTrying.RemoveRequest;
        }

        public override bool IsRedundantTo(ISynchronizationRequest request)
        {
            var otherRequest = request as ActiveSynchronizationRequest;
            // Only an unbound or newly recovered request can be redundant, and only to another
            // active request for the same path or for a descendant. For example, a request for /a
            // is redundant to one for /a/b.
            return otherRequest != null && (State == SynchronizationRequestState.Unbinded ||
                                            State == SynchronizationRequestState.BindedNewlyRecovered) &&
                   (otherRequest.LocalPath.Equals(LocalPath) ||
                    LocalPath.IsAncestorOf(otherRequest.LocalPath));
        }

        /// <summary>
        /// Always completes when its group is obsoleted, and always synchronizes again on later
        /// tries.
        /// </summary>
        public override bool ShouldMakeComplete()
        {
            return true;
        }

        public override bool ShouldSynchronize()
        {
            return true;
        }

        public override void SiftRequest(IQuickFSTree request)
        {
        }
    }
}
