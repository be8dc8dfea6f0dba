using System;

namespace CoreStructure.CrashRecovery
{
    /// <summary>
    /// Flags that may be combined; a value of zero means no cycle.
    /// </summary>
    [Flags]
    public enum CrashRecoveryCycleType
    {
        INITIALIZATION = 1,
        RECONNECT = 1 << 1,
        PERIODIC = 1 << 2
    }
}
