/*
 * Request that applies a given changes tree to the root owning its path, using the helper's remote
 * or TWS synchronization depending on the root's type. Completion also depends on the root's type:
 * only a LocalMono root stays incomplete until the work succeeds.
 */
using System;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Helpers;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    public sealed class ChangesTreeAdditionalRequest : BaseSynchronizationRequest
    {
        /// <summary>
        /// Set only after a synchronization call returns normally.
        /// </summary>
        private bool _completed;

        public ChangesTreeAdditionalRequest(IBardLocalPath localPath, IQuickFSTree fsTree, ObserverHelper helper,
            ObservedRootCollection<Models.ObservedRoot> currentGlobalCollection) :
            base(localPath, currentGlobalCollection, helper)
        {
            if (helper == null) throw new ArgumentNullException("helper");
            _quickTree = fsTree;
        }

        public override AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token,
            IFileBackupStateMonitor monitor, PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            var root =
                _currentGlobalCollection.GetRootForPath(LocalPath);
            // For TWsRemote roots, failures are passed to the caller. For other root types, a
            // failure returns RequestAccepted, so the request stays for another try.
            if (root.SynchronizationType == SynchronizationType.TWsRemote)
            {
                _observerHelper.SynchronizeFromChangesTree(root, LocalPath.GetRoot(), _quickTree, BoundedGroup, token,
                    monitor);
                _completed = true;
                return AfterSatisfactionTrying.RemoveRequest;
            } else
            {
                try
                {
                    _observerHelper.SynchronizeFromChangesTreeTWS(root, LocalPath.GetRoot(), _quickTree, BoundedGroup, token,
                        monitor);
                    _completed = true;
                    return AfterSatisfactionTrying.RemoveRequest;
                } catch (Exception)
                {
                    return AfterSatisfactionTrying.RequestAccepted;
                }
            }
        }

        public override bool CheckCompletion()
        {
            var root = _observerHelper.GlobalCollection.GetRootForPath(LocalPath);
            // Roots that are not LocalMono always count as complete, so on later tries such a
            // request is removed without synchronizing.
            return root.SynchronizationType != SynchronizationType.LocalMono || _completed;
        }

        public override void SiftRequest(IQuickFSTree request)
        {
            var root = _observerHelper.GlobalCollection.GetRootForPath(LocalPath);
            // The incoming tree is sifted against this request's changes tree only for TWsRemote
            // roots; for other root types nothing happens.
            if (root.SynchronizationType == SynchronizationType.TWsRemote)
                ChangesTreeSifter.SiftChangesTree(request, ChangesTree);
        }
    }
}
