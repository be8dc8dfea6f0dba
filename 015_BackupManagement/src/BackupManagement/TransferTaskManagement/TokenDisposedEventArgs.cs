/*
 * Empty event-argument type for token-disposal notifications, carrying no data.
 */
using System;
namespace BackupManagement.TransferTaskManagement
{
    class TokenDisposedEventArgs : EventArgs
    {
        public TokenDisposedEventArgs()
        {
        }
    }
}
