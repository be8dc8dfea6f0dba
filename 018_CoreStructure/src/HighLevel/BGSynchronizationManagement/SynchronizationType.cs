/*
 * Flags for the synchronization direction; OneWay (1) and TwoWay (2) are separate bits, so they
 * can be combined with |.
 */
using System;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    [Flags]
    public enum SynchronizationType : int
    {
        OneWay = 1,
        TwoWay = 1 << 1
    }
}
