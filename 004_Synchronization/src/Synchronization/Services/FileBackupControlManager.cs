/*
 * Pauses, resumes and cancels the uploads that belong to given remote root nodes. Each root node
 * id is resolved to a transfer group through the upload statistics, and ids with no group are
 * skipped. The handle returned with the group is released at once, and the group's tasks are then
 * worked on directly. Pausing only sets each task's Paused flag. Cancelling also marks the backup
 * monitor as canceled, sets an Error outcome, logs and stops every task, removes it from its
 * group, and reports an issue reason for tasks that were still queued.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.NetworkBackupErrorLimiter;
using CoreStructure.TransferTasksManagement;
using Synchronization.Interfaces;
using TransferGroupsComponents;

namespace Synchronization.Services
{
    public class FileBackupControlManager : IFileBackupControlManager
    {
        private readonly IUploadTasksStatistics _statistics;
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;

        public FileBackupControlManager(IUploadTasksStatistics statistics,
            IFileBackupMonitorProvider fileBackupMonitorProvider)
        {
            _statistics = statistics;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
        }

        public void PauseOrResumeTransfer(List<long> remoteRootNodeIds, bool pause)
        {
            foreach (var rootNodeId in remoteRootNodeIds)
            {
                // The lookup gives back a handle together with the group; the handle is released
                // before any of the group's tasks are read.
                var transferGroup = _statistics.FindFileTransferGroup(rootNodeId, out var transferGroupHandle);
                if (transferGroup == null)
                    continue;
                transferGroupHandle.ReleaseHandle();
                var tasks = transferGroup.GetAllTransferTask();
                // GetAllTransferTask yields key/value pairs, and only the task values are passed
                // on.
                SetTransferTasksAsPaused(tasks.Select(x => x.Value).ToList(), pause);
            }
        }

        /// <summary>
        /// Sets the same flag on every task; pause defaults to true, and an empty list changes
        /// nothing.
        /// </summary>
        public void SetTransferTasksAsPaused(List<ITransferTask> tasks,bool pause = true)
        {
            foreach (var transferTask in tasks)
            {
                transferTask.Paused = pause;
            }
        }

        public void CancelTransfer(List<long> remoteRootNodeIds, long monitorId, CancelBackupReason cancelBackupReason)
        {
            var monitor = _fileBackupMonitorProvider.GetMonitor(monitorId);
            // When no monitor exists for monitorId the call does nothing at all, so no root id is
            // touched.
            if (monitor is null)
                return;
            // The monitor is flagged as canceled before any group or task is changed.
            monitor.IsCanceled = true;
            foreach (var rootNodeId in remoteRootNodeIds)
            {
                var transferGroup = _statistics.FindFileTransferGroup(rootNodeId, out var transferGroupHandle);
                if (transferGroup is null)
                    continue;
                transferGroupHandle.ReleaseHandle();
                monitor.SetOutcomeStatus(transferGroup.TransferGroupId, TransferGroupOutcome.Error);
                transferGroup.SetOutcome(TransferGroupOutcome.Error);
                // The tasks are copied into a new dictionary, so the loop walks a snapshot while
                // DeleteTransferTask removes entries from the group.
                var transferTasks = transferGroup.GetAllTransferTask().ToDictionary(x => x.Key, x => x.Value);
                foreach (var pair in transferTasks)
                {
                    transferGroup.Log.Log(LogEventType.Error, pair.Value.LocalPath, "UserCancelledTransfer");
                    transferGroup.SaveInformation(pair.Value.LocalPath, LogEventType.Error, "UserCancelledTransfer");
                    // Each task is stopped and removed from its group before any issue reason is
                    // sent for it.
                    pair.Value.Stop();
                    transferGroup.DeleteTransferTask(pair.Key);
                    FinishRunningTransferTaskWithIssueReason(transferGroup, pair.Value, cancelBackupReason);
                }
            }
        }

        private void FinishRunningTransferTaskWithIssueReason(ITransferGroup transferGroup, ITransferTask transferTask,
            CancelBackupReason cancelBackupReason)
        {
            // Only tasks whose QueueStatus is still Added are reported; tasks in any other state
            // end without a report.
            if (transferTask.QueueStatus != QueueStatus.Added)
                return;
            transferGroup.SendTransferInfoWithIssueReason(DecideIssueReasonByCancelBackupReason(cancelBackupReason),
                CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueType.Error, transferTask);
        }

        private CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason
            DecideIssueReasonByCancelBackupReason(CancelBackupReason cancelBackupReason)
        {
            // Every cancel reason except PingTimeout, including unknown future values, is reported
            // as UserCanceled.
            switch (cancelBackupReason)
            {
                case CancelBackupReason.PingTimeout:
                    return CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.NetworkCanceled;
                case CancelBackupReason.UserCancelled:
                    return CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.UserCanceled;
                default:
                    return CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.UserCanceled;
            }
        }
    }
}
