/*
 * Recovery info for a synchronization process that must be given the synchronization manager
 * through Init.
 */
using CoreStructure.HighLevel.BGSynchronizationManagement;

namespace CoreStructure.CrashRecovery
{
    public interface ISynchronizationProcessRecoveryInfo : ICrashRecoveryInfo
    {
        void Init(ISynchronizationManager synchronizationManager);
    }
}
