/*
 * Crash recovery entry that repeats moving one synchronization root to a schedule through the
 * migration path. It runs after unauthorized logout or a re-established connection. The remote id
 * returned by the migration is stored both on the root and in the synchronization database. Only
 * connection loss keeps the entry for a retry.
 */
using System;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CrashRecoveryLib.Configurations;
using Helpers;
using RsyncCommunication.Exceptions;

namespace HighLevel.RecoveryInfo
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterUnauthorizedSystemLogout |
                                             CrashRecoveryCycleType.ConnectionEstablished)]
    public class MigrateTaskCrashRecoveryInfo : IBardConfigurableRecoveryInfo
    {
        private ISynchronizationRoot _root;
        private long _scheduleId;

        public MigrateTaskCrashRecoveryInfo(ISynchronizationRoot root, long scheduleId)
        {
            _root = root;
            _scheduleId = scheduleId;
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            try
            {
                // The returned id is assigned to the root first, so the database update on the
                // next line records the new remote id.
                _root.RemoteId = Configuration.ScheduleHelper.SetScheduleForTaskWithMigration(_root, _scheduleId, /* persist = */ false);
                Configuration.SynchronizationDatabase.UpdateTaskDatabaseID(_root, _root.RemoteId);
                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }
            catch (CriticalException ex)
            {
                Logger.WriteException(_loggedUserContext, ex);
                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }
            catch (ConnectionLostException)
            {
                return BehaviourAfterRecovery.KeepInfoInDatabase;
            }
            catch (Exception ex)
            {
                Logger.WriteException(_loggedUserContext, ex);
                return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
            }
        }
    }
}
