/*
 * Flags listing the crash-recovery cycles; each member is one distinct bit from 1 up to 4096.
 * Members combine with |, for example INITIALIZATION|PERIODIC = 5, and are tested with
 * CrashRecoveryCycleAttribute.IsSetOnType.
 */
using System;

namespace CoreStructure.CrashRecovery
{
    [Flags]
    public enum CrashRecoveryCycleType
    {
        INITIALIZATION = 1,
        RECONNECT = 1 << 1,
        PERIODIC = 1 << 2,
        AfterAbnormalTermination = 1 << 3,
        AfterUnauthorizedSystemLogout = 1 << 4,
        ConnectionEstablished = 1 << 5,
        Scheduled = 1 << 6,
        Default = 1 << 7,
        AfterRestart = 1 << 8,
        Immediately = 1 << 9,
        Execute = 1 << 10,
        MountExecute = 1 << 11,
        Unmount = 1 << 12
    }
}
