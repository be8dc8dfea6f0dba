/*
 * Event data with no payload, marking the end of a recovery run.
 */
using System;

namespace CoreStructure.CrashRecovery
{
    public class CrashRecoveryFinishedEventArgs : EventArgs
    {
        public CrashRecoveryFinishedEventArgs()
        {
        }
    }
}
