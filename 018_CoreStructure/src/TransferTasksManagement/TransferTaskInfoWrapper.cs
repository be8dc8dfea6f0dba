/*
 * Subscribes to a transfer task's Updated event when constructed and re-raises it as its own
 * Updated event with empty EventArgs. Listeners therefore see the wrapper as sender, not the task,
 * and get no task data from the arguments.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]

    public class TransferTaskInfoWrapper
    {
        private ITransferTask _tt;

        public TransferTaskInfoWrapper(ITransferTask tt)
        {
            _tt = tt;
            _tt.Updated += dtt_Updated;
        }

        public void dtt_Updated(object sender, TransferTaskUpdatedEventArgs e)
        {
            OnUpdated();
        }

        public event EventHandler<EventArgs> Updated;

        public void OnUpdated()
        {
            // Checks for subscribers first, since raising an event that has none would throw a
            // NullReferenceException.
            if(Updated != null)
            {
                Updated(this, EventArgs.Empty);
            }
        }
    }
}
