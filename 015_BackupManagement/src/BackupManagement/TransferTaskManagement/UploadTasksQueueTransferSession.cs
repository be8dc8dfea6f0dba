using System;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;

namespace BackupManagement.TransferTaskManagement
{
    /// <summary>
    /// Queue session of the upload pools that TransferTasksManager spreads upload tasks over. It
    /// tells when it stops: after Stop (a user's or an error's call) or when it quits.
    /// </summary>
    public class UploadTasksQueueTransferSession : TasksQueueTransferSession
    {
        private readonly ThreadSafeEventWrapper<UploadSessionStoppedEventArgs> _uploadSessionStopped =
            new ThreadSafeEventWrapper<UploadSessionStoppedEventArgs>();

        public UploadTasksQueueTransferSession(ILoggedUserContext context,
            ITransferSessionController controller,
            bool ignoreDuplicateTasks,
            ILogger logger)
            : base(context, controller, ignoreDuplicateTasks, logger)
        {
        }

        public event EventHandler<UploadSessionStoppedEventArgs> UploadSessionStopped
        {
            add { _uploadSessionStopped.AddHandler(value); }
            remove { _uploadSessionStopped.RemoveHandler(value); }
        }

        public override void Stop()
        {
            base.Stop();
            _uploadSessionStopped.Raise(this, new UploadSessionStoppedEventArgs(true));
        }

        public override void StopProcessingTasksAndQuit(TransferTaskStopMethod tasksStopMethod)
        {
            base.StopProcessingTasksAndQuit(tasksStopMethod);
            _uploadSessionStopped.Raise(this, new UploadSessionStoppedEventArgs(false));
        }
    }

    public class UploadSessionStoppedEventArgs : EventArgs
    {
        public UploadSessionStoppedEventArgs(bool userOrErrorCall)
        {
            UserOrErrorCall = userOrErrorCall;
        }

        /// <summary>
        /// True when a user or an error stopped the session, false when it quit.
        /// </summary>
        public bool UserOrErrorCall { get; }
    }
}
