/*
 * Request that applies an update changes tree, together with a set of file revisions, to the root
 * owning its path. On success it updates parent revisions through the helper and is removed. On
 * failure it stays accepted, and it counts as complete only once the work has succeeded.
 */
using System;
using System.Collections.Generic;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using NLog;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Helpers;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    public sealed class TwoWayUpdateRequest : BaseSynchronizationRequest
    {
        /// <summary>
        /// Revisions keyed by long id; IsRedundantTo compares their Revision values.
        /// </summary>
        private readonly IDictionary<long, FileRevision> _revisions;
        private bool _completed;

        public TwoWayUpdateRequest(IBardLocalPath localPath, ObserverHelper observerHelper, IQuickFSTree changesTree,
            IDictionary<long, FileRevision> revisions, ObservedRootCollection<ObservedRoot> currentGlobalCollection) :
            base(localPath, currentGlobalCollection, observerHelper)
        {
            _quickTree = changesTree;
            _revisions = revisions;
        }

        public override AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token,
            IFileBackupStateMonitor monitor, PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            var root = _currentGlobalCollection.GetRootForPath(LocalPath);
            try
            {
                _observerHelper.SynchronizeFromUpdateChangesTree(_quickTree, LocalPath.GetRoot(), root, BoundedGroup,
                    token, _revisions, monitor);
                _completed = true;
                // Parent revisions are updated only after the synchronization call returns
                // normally.
                _observerHelper.UpdateParentRevisions(_revisions);
                return AfterSatisfactionTrying.RemoveRequest;
            } catch (Exception)
            {
                return AfterSatisfactionTrying.RequestAccepted;
            }
        }

        public override bool CheckCompletion()
        {
            return _completed;
        }

        public override bool IsRedundantTo(ISynchronizationRequest request)
        {
            var otherRequest = request as TwoWayUpdateRequest;
            if (otherRequest == null)
            {
                return false;
            } else if (State != SynchronizationRequestState.Unbinded &&
                       State != SynchronizationRequestState.BindedNewlyRecovered)
            {
                return false;
            } else
            {
                // The request is redundant only while unbound or newly recovered, and only if
                // every revision of the other request appears here with the same Revision. For
                // example, {1:r5, 2:r7} is redundant to {1:r5} but not to {1:r6}, and an other
                // request with no revisions always matches.
                foreach (var kvp in otherRequest._revisions)
                {
                    if (!(_revisions.ContainsKey(kvp.Key) && _revisions[kvp.Key].Revision == kvp.Value.Revision))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override void SiftRequest(IQuickFSTree request)
        {
        }
    }
}
