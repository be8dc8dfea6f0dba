using System;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.TransferTaskManagement
{
    /// <summary>
    /// Raised by the tasks queue when its current task has ended; ExceptionRaised is null when the
    /// task ended without an exception.
    /// </summary>
    public class TaskEndedEventArgs : EventArgs
    {
        public TaskEndedEventArgs(ITransferTask task, Exception exceptionRaised = null)
        {
            Task = task;
            ExceptionRaised = exceptionRaised;
        }

        public ITransferTask Task { get; }

        public Exception ExceptionRaised { get; }
    }
}
