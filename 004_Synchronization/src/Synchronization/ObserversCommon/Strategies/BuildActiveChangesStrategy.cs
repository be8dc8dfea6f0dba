/*
 * Walks a folder tree during an active search and records, in a QuickFSTree result, which local
 * paths are to be silently notified for deletion or for download. Visit compares each element with
 * its database record by date and, when the root forces hash sums, also by hash. Problems with
 * locking or reading an element are answered with iteration instructions, and a lock failure
 * queues a new active request for that path. Access-denied errors on children go to the backup
 * state monitor as a warning, sent once per strategy instance.
 */
using System;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using NLog;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Helpers;
using Synchronization.ObserversCommon.Interfaces;
using UsnJorunalReader.Exceptions;

namespace Synchronization.ObserversCommon.Strategies
{
    internal class BuildActiveChangesStrategy : IterationStrategy<IQuickFSTree>
    {
        /// <summary>
        /// Set only after a warning has been sent, so a report that fails is tried again on the
        /// next access error.
        /// </summary>
        private bool _folderAccessIssueReported;

        public BuildActiveChangesStrategy(IObservedRoot observedRoot, IBardLocalPath lpCurrentPath,
            IBardVisualRemotePath rpCurrentPath,
            IQuickFSTree qtCurrentPath, ISourceConnection sourceConnection, ObserverHelper observerHelper,
            ILogger logger, ITransferTasksManager tasksManager)
            : base(observedRoot, lpCurrentPath, rpCurrentPath, qtCurrentPath, sourceConnection, observerHelper, logger,
                tasksManager)
        {
            // The result tree starts empty and only Visit fills it.
            Result = new QuickFSTree();
        }

        public override IterationInstruction OnProblemWithMe(IterateProblemWithMe problem, IQuickFSTree qtCurrentPath,
            IBardLocalPath lpCurrentPath,
            IBardVisualRemotePath rpCurrentPath, Exception ex)
        {
            switch (problem)
            {
                // The path is busy, so a new active request is added to the root to search it
                // later, and this element's subtree is skipped.
                case IterateProblemWithMe.CannotLock:
                    _observedRoot.AddSynchronizationRequest(
                        _observerHelper.GlobalFactory.CreateActiveSynchronizationRequest(lpCurrentPath));
                    return IterationInstruction.VisitOutsideMyFamily;
                case IterateProblemWithMe.NotUnderObservedRoot:
                    // Outside the observed root the element itself is not recorded, but its
                    // children are still walked.
                    return IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;
                case IterateProblemWithMe.CannotRetrieveLocalElement:
                    return IterationInstruction.VisitOutsideMyFamily;
                default:
                    return base.OnProblemWithMe(problem, qtCurrentPath, lpCurrentPath, rpCurrentPath, ex);
            }
        }

        public override IterationInstruction OnProblemWithMyChildren(IQuickFSTree qtCurrentPath,
            IBardLocalPath lpCurrentPath,
            IBardVisualRemotePath rpCurrentPath, Exception ex,
            CoreStructure.MultiBackupTask.State.IFileBackupStateMonitor monitor)
        {
            // Only access-denied failures are tolerated: a direct one, one wrapped a single level
            // deep, or a source access error. In that case the folder itself is still visited but
            // its children are not, and any other exception propagates.
            if (ex is UnauthorizedAccessException || ex.InnerException is UnauthorizedAccessException ||
                ex is CoreStructure.SourceAccess.Exceptions.SourceAccessException)
            {
                TryReportFolderAccessIssue(monitor, lpCurrentPath);
                return IterationInstruction.VisitMe | IterationInstruction.VisitOutsideMyFamily;
            }
            else
            {
                throw ex;
            }
        }

        private void TryReportFolderAccessIssue(CoreStructure.MultiBackupTask.State.IFileBackupStateMonitor monitor, IBardLocalPath lpCurrentPath)
        {
            // Only one warning per strategy instance, however many folders fail.
            if (_folderAccessIssueReported) return;
            try
            {
                // Only a FileStateMonitor can map the repository to a transfer group; with any
                // other monitor nothing is reported.
                if (!(monitor is CoreStructure.FileStateMonitor fileStateMonitor)) return;
                if (_observedRoot == null || _observedRoot.RootNode == null || !_observedRoot.RootNode.RemoteId.HasValue) return;
                var repositoryId = _observedRoot.RootNode.RemoteId.Value;
                // Without a transfer group for the root's remote id there is nothing to attach the
                // warning to.
                if (!fileStateMonitor.TryGetTransferGroupId(repositoryId, out var groupId))
                {
                    return;
                }

                // The root folder itself gets RootFolderAccessError; any folder below it gets
                // SubFolderAccessError.
                var isRepositoryRoot = _observedRoot.RootNode.LocalPath != null && _observedRoot.RootNode.LocalPath.Equals(lpCurrentPath);
                var issueReason = isRepositoryRoot
                    ? CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.RootFolderAccessError
                    : CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.SubFolderAccessError;
                monitor.StateChanged(new CoreStructure.MultiBackupTask.State.Model.TransferInfo.ErrorOrWarningInfo(
                    groupId,
                    ApiControllers.Status.StatusOutcome.Warning,
                    issueReason,
                    CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName.None));
                _folderAccessIssueReported = true;
            }
            catch (Exception notifyEx)
            {
                // Failures while reporting are logged and swallowed, so they do not stop the walk.
                _logger.Error(notifyEx, "{message}{path}", "Error while reporting folder access issue", lpCurrentPath?.FullPath);
            }
        }

        public override IterationInstruction Visit(IQuickFSTree qtCurrentFolder, IBardLocalPath lpCurrentPath,
            IBardVisualRemotePath rpCurrentPath,
            IFSInfo fCurrentPath, BaseStructures.ISynchronizedElement ldbCurrentPath)
        {
            // Temporary files are skipped together with everything beneath them.
            if (lpCurrentPath.GetExtension().EndsWith(IBardLocalPath.TemporaryFileExtension))
                return IterationInstruction.VisitOutsideMyFamily;
            HashSumConsistency hashConsistency;
            // With ForceHashsum, a file's hash is checked against its record while a token from
            // the tasks manager is held. An element with no file record counts as Incosistent,
            // which later leads to a download notification. Without ForceHashsum only dates
            // decide.
            if (_observedRoot.RootNode.ForceHashsum)
            {
                using (var downloadToken = _tasksManager.GetUploadToken())
                {
                    var synchronizedFile = ldbCurrentPath as BaseStructures.ISynchronizedFile;
                    string calculatedHashSum;
                    hashConsistency = synchronizedFile != null
                        ? _observerHelper.ElementIsOutOfDateHard(_observedRoot, synchronizedFile,
                            _sourceConnection, downloadToken, out calculatedHashSum)
                        : HashSumConsistency.Incosistent;
                }
            }
            else
            {
                hashConsistency = HashSumConsistency.Consistent;
            }

            // No record, or one marked for deletion, reports the element for delete. Otherwise a
            // stale date or a hash mismatch reports it for download, and an up-to-date element is
            // not added at all.
            if (ldbCurrentPath == null || ldbCurrentPath.LastTransferStatus == BaseStructures.LastTransferStatus.MarkedForDeletion)
            {
                Result.AddRootedPath(lpCurrentPath, QuickTreeAction.NotifySilentlyForDelete, null);
            } else if (ElementDateConsistencyChecker.ElementIsOutOfDate(ldbCurrentPath, fCurrentPath) ||
                       hashConsistency != HashSumConsistency.Consistent)
            {
                Result.AddRootedPath(lpCurrentPath, QuickTreeAction.NotifySilentlyForDownload, null);
            }

            // Each visited element lets the walk go on into its children and siblings.
            return IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren |
                   IterationInstruction.VisitOutsideMyFamily;
        }
    }
}
