/*
 * Chooses how a synchronize-now request runs: normal, local only, or restart only.
 */
using CoreStructure.RemoteCommunication.Actions;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    public enum SyncNowMode : int
    {
        Normal = 0,
        OnlyLocal = 1,
        OnlyRestart = 2,
    }
}
