/*
 * Event data with a Restart flag that starts false; handlers may set it.
 */
namespace BackupManagement.TransferTasks
{
    using System;

    public class QuotaExceededEventArgs : EventArgs
    {
        public bool Restart { get; set; }

        public QuotaExceededEventArgs()
        {
            this.Restart = false;
        }
    }
}
