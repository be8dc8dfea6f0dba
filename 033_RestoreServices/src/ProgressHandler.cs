/*
 * Turns restore progress into two outputs: an update of the in-memory status and a
 * "restoreProgress" WebSocket message to the logged-in user. Every notice is labelled with the
 * DbName and RestoreGuid properties, which the restore service sets before reporting, so they must
 * hold the current database and run. The four event handlers await the status update and then the
 * dispatch, while the step methods start both calls without awaiting them.
 */
using System;
using Helpers;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Enums;
using MSSqlServerBackup;
using RestoreServices.Enums;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace RestoreServices
{
    public class ProgressHandler : IProgressHandler
    {
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly ILoggedUserContext _userContext;
        private readonly IMemoryStatusHandler _memoryStatusHandler;

        public ProgressHandler(IMessageDispatcher messageDispatcher, ILoggedUserContext userContext, 
            IMemoryStatusHandler memoryStatusHandler)
        {
            _messageDispatcher = messageDispatcher;
            _userContext = userContext;
            _memoryStatusHandler = memoryStatusHandler;
        }

        /// <summary>
        /// Read each time a notice is built; the restore service sets it before each database.
        /// </summary>
        public string DbName { get; set; }

        public Guid RestoreGuid { get; set; }

        /// <summary>
        /// Records wrapper percent events under FullBackupFileRestore with the Progress type.
        /// Because the handler is async void, it returns to the event raiser at its first await,
        /// and the raiser never sees an exception thrown after that point.
        /// </summary>
        public async void RestoreFullProgressChanged(object sender, PercentCompleteEventArgs e)
        {
            await _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, StepEnum.FullBackupFileRestore, MessageType.Progress, e.Percent), RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress", new RestoreProgressContent(RestoreGuid, StepEnum.FullBackupFileRestore, e.Percent, DbName, MessageType.Progress)
            );
            await _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// Same as the full restore handler but under DiffBackupFileRestore; it is used after
        /// DoDifferentialRestore swaps the subscription.
        /// </summary>
        public async void RestoreDiffProgressChanged(object sender, PercentCompleteEventArgs e)
        {
            await _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, StepEnum.DiffBackupFileRestore, MessageType.Progress, e.Percent), RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress", new RestoreProgressContent(RestoreGuid, StepEnum.DiffBackupFileRestore, e.Percent, DbName, MessageType.Progress)
            );
            await _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// Download events also carry byte counts. The status records downloaded and total bytes
        /// with backup type Full, while the message takes them in total-then-downloaded order.
        /// </summary>
        public async void DownloadFullProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            await _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, StepEnum.FullBackupFileDownload, MessageType.Progress, e.Percent,
                    e.DownloadedBytes, e.TotalBytes, DBBackupType.Full),
                RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            ("restoreProgress",
                new RestoreProgressContent(RestoreGuid, StepEnum.FullBackupFileDownload, e.Percent, e.TotalBytes,
                    e.DownloadedBytes, DbName, MessageType.Progress)
            );
            await _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// Mirror of the full download handler, tagged DiffBackupFileDownload and Differential.
        /// </summary>
        public async void DownloadDiffProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            await _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, StepEnum.DiffBackupFileDownload, MessageType.Progress, e.Percent,
                    e.DownloadedBytes, e.TotalBytes, DBBackupType.Differential),
                RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress",
                new RestoreProgressContent(RestoreGuid, StepEnum.DiffBackupFileDownload, e.Percent, e.TotalBytes,
                    e.DownloadedBytes, DbName, MessageType.Progress)
            );
            await _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }
        
        /// <summary>
        /// Marks the start of a step with the Progress type and no percentage. The returned tasks
        /// are not awaited, so the method returns before the status update or the dispatch has
        /// finished.
        /// </summary>
        public void NewStep(StepEnum stepEnum)
        {
            _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, stepEnum, MessageType.Progress), RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress",
                new RestoreProgressContent(RestoreGuid, stepEnum, DbName, MessageType.Progress)
            );
            _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// Same shape as NewStep but with the Error type; InitRestore calls it when CheckDb fails.
        /// </summary>
        public void Error(StepEnum stepEnum)
        {
            _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, stepEnum, MessageType.Error), RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress",
                new RestoreProgressContent(RestoreGuid, stepEnum, DbName, MessageType.Error)
            );
            _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// Reports a finished step with the Info type; InitRestore also sends Start and End through
        /// it.
        /// </summary>
        public void SuccessfulCompletedStep(StepEnum stepEnum)
        {
            _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, stepEnum, MessageType.Info), RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress",
                new RestoreProgressContent(RestoreGuid, stepEnum, DbName, MessageType.Info)
            );
            _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }

        /// <summary>
        /// No step is passed here, only the database name and the Cancelled type.
        /// </summary>
        public void OperationCanceled()
        {
            _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, MessageType.Cancelled),
                RestoreGuid);
            var webSocketMessage = new WebSocketMessage<RestoreProgressContent>
            (
                "restoreProgress", new RestoreProgressContent(RestoreGuid, DbName, MessageType.Cancelled)
            );
            _messageDispatcher.Dispatch(webSocketMessage, _userContext.UserId);
        }
    }
}
