/*
 * A synchronization request for a single file, built from an upload task's recovery info. The
 * constructor builds a quick tree that saves everything under the local path. For a
 * commit-conflicted recovery, it also ignores that task's temporary and new paths when they are
 * present. When satisfied, a commit-conflicted task finishes its own recovery through the handle;
 * any other task synchronizes the single element to the remote path. It reports completion
 * unconditionally and sifts nothing. It counts as redundant only to another request of this type
 * whose LocalPath compares equal with ==.
 */
using System;
using BaseStructures;
using GarraNia.Paths;
using Synchronization.CrashRecovery;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using TransferGroupsComponents;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    class LastFileSynchronizationRequest : BaseSynchronizationRequest<IUploadTransferTaskRecoveryInfo>
    {
        public override void ProtectRequest()
        {
        }
        private readonly IBardVisualRemotePath _remotePath;
        public LastFileSynchronizationRequest(IBardLocalPath localPath, IBardVisualRemotePath remotePath, IUploadTransferTaskRecoveryInfo recoveryInfo, ICrashRecoveryInfoHandle crashHandle, ObservedRootCollection<ObservedRoot> observedRootCollection, ICrashRecoveryManager crashManager, IUploadTasksStatistics statistics, ISynchronizationDatabase db, ObserverHelper helper) :
            base(observedRootCollection, recoveryInfo, crashHandle, crashManager, statistics, helper)
        {
            _remotePath = remotePath;
            _localPath = localPath;
            _quickTree = new UsnJorunalReader.Exceptions.QuickFSTree();
            _quickTree.AddRootedPath(LocalPath, QuickTreeAction.SaveAll, null);
            // Only commit-conflicted recovery infos carry a temporary path and a new path. Both
            // are added with Ignore, unlike the SaveAll entry for the root.
            if (recoveryInfo is ICommitConflictedTransferTaskRecoveryInfo)
            {
                var conflicted = (recoveryInfo as ICommitConflictedTransferTaskRecoveryInfo);
                _temporaryFile = conflicted.TmpPath;
                // Either path may be null; only non-null paths are added to the tree.
                if (_temporaryFile != null)
                {
                    _quickTree.AddRootedPath(_temporaryFile, QuickTreeAction.Ignore, null);
                }
                _auxiliaryFile = conflicted.NewPath;
                if (_auxiliaryFile != null)
                {
                    _quickTree.AddRootedPath(_auxiliaryFile, QuickTreeAction.Ignore, null);
                }
            }
            
        }
        readonly private IBardLocalPath _localPath;

        protected override IUploadTransferTaskRecoveryInfo CreateRequestRecoveryInfo()
        {
            // With no bound group, the recovery info records Guid.Empty as its group. The group is
            // written onto _crashRecoveryInfo itself, which is then returned.
            if (BoundedGroup == null)
            {
                _crashRecoveryInfo.TransferGroup = Guid.Empty;
            }
            else
            {
                _crashRecoveryInfo.TransferGroup = BoundedGroup.TransferGroupId;
            }
            return _crashRecoveryInfo;
        }
        readonly private IBardLocalPath _temporaryFile;
        readonly private IBardLocalPath _auxiliaryFile;
        public override AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token)
        {
            // Commit-conflicted tasks finish through their own RecoverFinally with the recovery
            // handle, instead of synchronizing the element here.
            if (_crashRecoveryInfo is ICommitConflictedTransferTaskRecoveryInfo)
            {
                (_crashRecoveryInfo as ICommitConflictedTransferTaskRecoveryInfo).RecoverFinally(_recoveryHandle);
            }
            else
            {
                // Synchronizes just this one path against its remote path. It uses the root that
                // the global collection returns for the local path, along with this attempt's
                // token and bound group.
                _observerHelper.SynchronizeOneElement(_localPath, _remotePath, _currentGlobalCollection.GetRootForPath(_localPath), token, BoundedGroup);
            }
            // Both branches report RequestAccepted no matter what the calls above did; neither
            // call's result is checked.
            return AfterSatisfactionTrying.RequestAccepted;
        }
        public override bool CheckCompletion()
        {
            // Completion is reported unconditionally.
            return true;
        }

        public override bool IsRedundantTo(ISynchronizationRequest request)
        {
            // Null, or any request that is not a LastFileSynchronizationRequest, is never treated
            // as redundant.
            var other = request as LastFileSynchronizationRequest;
            if(other == null)
            {
                return false;
            }
            return other.LocalPath == LocalPath;
        }

        /// <summary>
        /// Sifting does nothing; the tree built in the constructor stays as it is.
        /// </summary>
        public override void SiftRequest(IQuickFSTree request)
        {
            ; //nothing
        }
    }
}
