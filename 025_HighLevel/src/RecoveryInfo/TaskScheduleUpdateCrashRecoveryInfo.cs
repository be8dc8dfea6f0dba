/*
 * Reapplies a schedule to a backup task tree after a crash, abnormal termination, logout or
 * reconnection. The entry is exclusive. A private visitor is passed to the task's Accept and sets
 * the schedule on database backup tasks and synchronization roots, leaving database server tasks
 * unchanged. A lost connection keeps the entry for a retry, and any other error is logged and
 * drops it. Equality and hashing use only the task name.
 */
using System;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevelLogic.Schedules;
using CrashRecoveryLib;
using Helpers;
using RsyncCommunication.Exceptions;

namespace HighLevel.RecoveryInfo
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterAbnormalTermination |
                                             CrashRecoveryCycleType.AfterUnauthorizedSystemLogout |
                                             CrashRecoveryCycleType.ConnectionEstablished)]
    [ExclusiveCrashRecovery]
    public class TaskScheduleUpdateCrashRecoveryInfo : IBardConfigurableRecoveryInfo
    {
        private readonly IBackupTask _backupTask;
        private readonly long _scheduleId;

        public TaskScheduleUpdateCrashRecoveryInfo(IBackupTask backupTask, long scheduleId)
        {
            _backupTask = backupTask;
            _scheduleId = scheduleId;
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // The as cast yields null when the configured helper is of another type. In that case
            // the visitor is built with a null helper.
            var setScheduleVisitor = new SetScheduleVisitor(Configuration.ScheduleHelper as HighLevel.Managers.ScheduleServices.ScheduleHelper, _scheduleId);

            try
            {
                // Accept dispatches the visitor over the task. For a group, its leaf tasks receive
                // the schedule.
                _backupTask.Accept(setScheduleVisitor);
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

            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        public override bool Equals(object obj)
        {
            // Two entries count as equal when their backup tasks share a name, regardless of
            // schedule id. For example, updates of task "Docs" to schedules 3 and 4 compare equal.
            return EqualityHelper<TaskScheduleUpdateCrashRecoveryInfo>.Equals(this, obj,
                new EqualityHelper<TaskScheduleUpdateCrashRecoveryInfo>.EqualityHelperComparer<TaskScheduleUpdateCrashRecoveryInfo>(
                    (info1, info2) =>
                    {
                        return info1._backupTask.Name == info2._backupTask.Name;
                    }));
        }

        public override int GetHashCode()
        {
            // Hashes the same name that Equals compares, which keeps the two consistent.
            return EqualityHelper<TaskScheduleUpdateCrashRecoveryInfo>.GetHashCode(_backupTask.Name);
        }

        /// <summary>
        /// Visitor for setting schedule to each leaf task in the tree.
        /// We prefer visitor approach because it offers us type safety check.
        /// </summary>
        private class SetScheduleVisitor : BackupTaskVisitor
        {
            private readonly IScheduleHelper _scheduleHelper;
            private readonly long _scheduleId;

            public SetScheduleVisitor(IScheduleHelper scheduler, long scheduleId)
            {
                _scheduleHelper = scheduler;
                _scheduleId = scheduleId;
            }

            public bool Visit(IDatabaseBackupTask task)
            {
                // persist false sets the schedule without a separate persist step, the same as for
                // synchronization roots below.
                _scheduleHelper.SetScheduleForTask(task, _scheduleId, /* persist = */ false);
                return true;
            }

            public bool Visit(ISynchronizationRoot task)
            {
                _scheduleHelper.SetScheduleForTask(task, _scheduleId, /* persist = */ false);
                return true;
            }

            public bool Visit(IDatabaseServerTask task)
            {
                // Server tasks get no schedule here. Returning true reports the visit as handled.
                return true;
            }
        }
    }
}
