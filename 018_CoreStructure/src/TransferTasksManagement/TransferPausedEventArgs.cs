/*
 * Event data naming the transfer task that was paused.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public class TransferPausedEventArgs: EventArgs
    {
        private ITransferTask _task;
        public ITransferTask Task
        {
            get {return _task;}
        }

        public TransferPausedEventArgs(ITransferTask task)
        {
            // A null task is rejected at once, so Task is never null.
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
        }
    }
}
