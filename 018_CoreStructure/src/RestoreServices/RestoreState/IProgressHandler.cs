/*
 * Collects one database restore's progress. Its properties name the database, the restore, the
 * restore point and the item position. Step calls open and close ActionTypeEnum steps with a
 * success, warning or error outcome, and event-shaped callbacks take download and restore
 * percentages. Its owner must dispose it.
 */
using System;
using CoreStructure.FileDownloader;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RestoreServices.RestoreState.Enums;

namespace CoreStructure.RestoreServices.RestoreState
{
    public interface IProgressHandler : IDisposable
    {
        string DbName { get; set; }
        Guid RestoreGuid { get; set; }
        long RestorePointId { get; set; }
        int ItemIndex { get; set; }
        int ItemMax { get; set; }
        long ItemId { get; set; }
        void StartProcess();
        void RestoreFullProgressChanged(PercentCompleteEventArgs e);
        /// <summary>
        /// Takes the same PercentCompleteEventArgs as the one-argument overload above, but with a
        /// sender, so it can be subscribed as an event handler directly.
        /// </summary>
        void RestoreFullProgressChanged(object sender, PercentCompleteEventArgs args);
        void RestoreDiffProgressChanged(object sender, PercentCompleteEventArgs args);
        void RestoreLogProgressChanged(object sender, PercentCompleteEventArgs args);
        void DownloadFullProgressChanged(object sender, ProgressCompleteEventArgs args);
        void DownloadDiffProgressChanged(object sender, ProgressCompleteEventArgs args);
        void DownloadLogProgressChanged(object sender, ProgressCompleteEventArgs args);
        /// <summary>
        /// fileId is optional here, as on SuccessfulCompletedStep, so a step can name one file or
        /// none.
        /// </summary>
        void NewStep(ActionTypeEnum actionType, long? fileId = null);
        void ErrorCompletedStep(ActionTypeEnum actionType);
        void ErrorCompletedStep(ActionTypeEnum actionType, IssueReason? issueReason);
        /// <summary>
        /// Unlike the error overloads, this requires the issue reason rather than taking it as
        /// nullable.
        /// </summary>
        void WarningCompletedStep(ActionTypeEnum actionType, IssueReason issueReason);
        void SuccessfulCompletedStep(ActionTypeEnum actionType, long? fileId = null);  
        void OperationCanceled();
        void SetUncompressedDumpSize(ActionTypeEnum actionType, long size);
        void CompleteProcess();
    }
}
