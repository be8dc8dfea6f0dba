/*
 * Carries no data beyond the base EventArgs; only its type tells handlers which event fired.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public class ConnectionFailedEventArgs : EventArgs
    {
        public ConnectionFailedEventArgs()
        {
        }
    }
}
