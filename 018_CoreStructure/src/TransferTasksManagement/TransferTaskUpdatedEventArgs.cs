/*
 * Three event data classes, each wrapping one transfer task, for updated, completed and removed
 * events. Each constructor throws ArgumentNullException on a null task, so Task is never null once
 * built.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class TransferTaskUpdatedEventArgs : EventArgs
    {
        private ITransferTask _task;

        public ITransferTask Task {
            get { return _task; }
        }

        public TransferTaskUpdatedEventArgs(ITransferTask task)
        {
            if(task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
        }
    }

    [Serializable]
    public class TransferTaskCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// A get-only auto-property, so only the constructor can assign it.
        /// </summary>
        public ITransferTask Task { get;  }

        public TransferTaskCompletedEventArgs(ITransferTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("TransferTaskCompletedEvent");
            }
            Task = task;
        }
    }

    /// <summary>
    /// Same shape as the updated event data; only the type tells a removal from an update.
    /// </summary>
    [Serializable]
    public class TransferTaskRemovedEventArgs : EventArgs
    {
        private ITransferTask _task;

        public ITransferTask Task
        {
            get
            {
                return _task;
            }
        }

        public TransferTaskRemovedEventArgs(ITransferTask task)
        {
            if(task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
        }
    }
}
