/*
 * Event data for a batch of added transfer tasks. A null sequence is rejected, but an empty one is
 * accepted. The sequence is stored as given, not copied.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class TransferTasksAddedEventArgs : EventArgs
    {
        private IEnumerable<ITransferTask> _tasks;

        public IEnumerable<ITransferTask> Tasks {
            get { return _tasks; }
        }

        public TransferTasksAddedEventArgs(IEnumerable<ITransferTask> tasks)
        {
            if(tasks == null)
            {
                throw new ArgumentNullException("tasks");
            }

            _tasks = tasks;
        }
    }
}
