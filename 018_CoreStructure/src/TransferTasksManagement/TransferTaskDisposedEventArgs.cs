/*
 * Event data naming a disposed transfer task. The constructor rejects null with
 * ArgumentNullException, so handlers can read Task without a null check.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class TransferTaskDisposedEventArgs : EventArgs
    {
        private ITransferTask _task;

        public ITransferTask Task {
            get { return _task; }
        }

        public TransferTaskDisposedEventArgs(ITransferTask task)
        {
            if(task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
        }
    }
}
