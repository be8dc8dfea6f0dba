/*
 * Contract for tracking a file restore run. It holds the restore guid, the current item's index,
 * count and id, and the current action index. It receives calls when the run starts, when each
 * step begins and ends in success or error, when a root item finishes, when a conflict is found
 * and when the run is cancelled. Implementations are disposable.
 */
using CoreStructure.FileDownloader;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using System;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace HighLevel.Managers.FilesRestoreServices
{
    public interface IFilesRestoreProgressHandler : IDisposable
    {
        Guid RestoreGuid { get; set; }
        int ItemIndex { get; set; }
        int ItemMax { get; set; }
        long ItemId { get; set; }
        int ActualActionIndex { get; set; }
        void NewStep(ActionTypeEnum actionType);
        void StartRestoringProcess(long totalSize);
        void SetItemSizeAndName(long size, string name);
        void AddNewAction(ActionTypeEnum actionType, long size, string fileName);
        void SuccessfulCompletedStep(ActionTypeEnum actionType);
        void ErrorCompletedStep(ActionTypeEnum actionType);
        void SuccessfulCompletedRootItem();
        void ErrorCompletedRootItem();
        void CancelledRestoringProcess(long backupTaskId);
        /// <summary>
        /// The (object sender, ProgressCompleteEventArgs) signature matches an event handler, so
        /// the method can be attached directly to a download progress event.
        /// </summary>
        void DownloadFileProgressChanged(object sender, ProgressCompleteEventArgs e);
        void ReportConflict(DownloadConflict downloadConflict);
    }
}
