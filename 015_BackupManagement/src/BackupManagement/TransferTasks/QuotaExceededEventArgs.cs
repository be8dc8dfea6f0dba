using System;
namespace BackupManagement.TransferTasks
{
    /// <summary>
    /// Lets a quota handler decide whether the task should restart after the quota was exceeded.
    /// </summary>
    public class QuotaExceededEventArgs : EventArgs
    {
        /// <summary>
        /// False if the user wants to stop the task, true otherwise.
        /// The value returned by default is false (backup would stop).
        /// </summary>
        public bool Restart
        {
            get;
            set;
        }
        public QuotaExceededEventArgs()
        {
            // Defaults to false, so the task stops unless a handler sets Restart.
            Restart = false;
        }
    }
}
