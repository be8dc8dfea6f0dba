/*
 * Serializable event data that carries no values; raising the event is itself the signal.
 */
using System;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    [Serializable]
    public class SynchronizeNowChangedEventArgs : EventArgs
    {
        public SynchronizeNowChangedEventArgs()
        {
        }
    }
}
