/*
 * Crash recovery entry that reapplies a stored schedule update to a group of tasks. It is marked
 * exclusive and runs after abnormal termination, unauthorized logout, or a re-established
 * connection. A lost connection keeps the entry for a later cycle. Any other error is logged as a
 * warning and the entry is dropped.
 */
using System;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CrashRecoveryLib;
using CrashRecoveryLib.Configurations;
using Helpers;
using Helpers.Logging;

namespace HighLevel.RecoveryInfo
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterAbnormalTermination |
                                             CrashRecoveryCycleType.AfterUnauthorizedSystemLogout |
                                             CrashRecoveryCycleType.ConnectionEstablished)]
    [ExclusiveCrashRecovery]
    public class GroupTaskScheduleUpdateCrashRecoveryInfo : IBardConfigurableRecoveryInfo
    {
        private readonly IScheduleUpdateArgs _scheduleUpdateArgs;

        public GroupTaskScheduleUpdateCrashRecoveryInfo(IScheduleUpdateArgs scheduleUpdateArgs)
        {
            _scheduleUpdateArgs = scheduleUpdateArgs;
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            try
            {
                // persist is false, so the schedule is set on the tasks again without a separate
                // persist step.
                Configuration.ScheduleHelper.SetScheduleForTasks(_scheduleUpdateArgs, persist: false);
            }
            catch (RsyncCommunication.Exceptions.ConnectionLostException)
            {
                // Keeping the entry lets the next ConnectionEstablished cycle retry the update.
                return BehaviourAfterRecovery.KeepInfoInDatabase;
            }
            catch (Exception ex)
            {
                IbardLogManager.ApplicationWideLogger.Warn(ex);
                // A failure other than connection loss is not retried. The entry is removed after
                // the warning is logged.
                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }

            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }
    }
}
