/*
 * Records a local-folder backup to a remote target so that an interrupted backup can be resolved
 * later, and supplies the factory that reports this type to crash recovery. Recover looks up the
 * remote target and checks whether the local source is already a synchronization root. If the
 * target is gone, the local path is dropped from synchronization. If the target exists and the
 * source is not yet a root, the remote root is registered under the stored schedule and the target
 * subtree is created. Whenever the target exists, the source is re-added to background
 * synchronization.
 */
using Helpers;
using System;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using Helpers.Logging;
using GarraNia.Paths;
using RsyncCommunication.Exceptions;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;
using BaseStructures;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TaskScheduler;

namespace HighLevel.RecoveryInfo
{
    /// <summary>
    /// Local object crash recovery information.
    /// </summary>
    [Serializable]
    [CrashRecoveryCycleAttribute(RecoveryCycleTypes = CrashRecoveryCycleType.Scheduled | CrashRecoveryCycleType.Default)]
    public class BackupToIBardRecoveryInfo : IBardLocalCrashRecoveryInfo
    {
        /// <summary>
        /// Schedule ID.
        /// </summary>
        [OptionalField]
        private readonly long _scheduleId;

        /// <summary>
        /// Schedule the backup ran under; zero when the serialized record lacks the field, since
        /// the backing field is optional.
        /// </summary>
        public long ScheduleId
        {
            get { return _scheduleId; }
        }

        public BackupToIBardRecoveryInfo(ISynchronizationDatabaseSubtreeHandle targetSubtreeHandle, IBardLocalPath localSourcePath,
            bool compressPackages, bool forceVSS,
            long schduleId)
            : base(targetSubtreeHandle, localSourcePath, compressPackages, forceVSS)
        {
            _scheduleId = schduleId;
        }

        /// <summary>
        /// Attempts to repair an interrupted backup.
        /// </summary>
        /// <param name="crashRecoveryHandle">Crash recovery handle object which  holds crash recovery info</param>
        /// <returns>Value which determines whether crash recovery was successfull and successfull recoveries will be removed with their handles</returns>
        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            bool result = false;
            bool isSyncRoot = false;


            // Both handles are disposed when this block ends, so every recovery step below runs
            // while they are open.
            using (IFileSystemHandle targetHandle = Configuration.UserQueriesFacade.GetFileSystemHandle(TargetRemotePath))
            using (ISourceConnection source = Configuration.AccessManager.CreateConnection(LocalSourcePath))
            {
                // Stays null when the target is missing; it is only read in the branch reached
                // when result is true.
                IFileSystemElement targetHandleElement = null;

                // Error: database doesn't have unsynchronized element that should be interrupted with old synchronization
                if (targetHandle != null)
                {
                    // Here result means only that the remote target still exists, not that
                    // recovery succeeded.
                    result = true;
                    targetHandleElement = targetHandle.GetElement();
                }

                // Linear scan comparing each root's local path with the source using ==; the first
                // match ends it.
                foreach (ISynchronizationRoot syncRootElement in Configuration.SynchronizationDatabase.GetRootElements())
                {
                    if (syncRootElement.LocalPath == LocalSourcePath)
                    {
                        isSyncRoot = true;
                        break;
                    }
                }

                if (result == false)
                {
                    // The write lock is held across both the check and the removal, so they see
                    // the same database state.
                    using (IDatabaseLock dbLock = Configuration.SynchronizationDatabase.GetDatabaseWriteLock(true))
                    {
                        if (Configuration.SynchronizationDatabase.IsSynchronized(LocalSourcePath))
                        {
                            Configuration.SynchronizationDatabase.RemoveFromSynchronization(LocalSourcePath, dbLock);
                        }
                    }
                }
                else if (isSyncRoot == false)
                {


                    string scheduleName = Configuration.SynchronizationDatabase.GetScheduleName(ScheduleId);

                    // The remote root is registered only when the target element is not already
                    // synchronized; an element already flagged skips straight to creating the
                    // subtree.
                    if (!targetHandleElement.IsSynchronized)
                    {
                        IAddSynchronizationRootAction action =
                            Configuration.ActionsAbstractFactory.CreateAddSynchronizationRootAction(
                                targetHandleElement.DatabaseId.Value, Configuration.RsyncConnector.Sid, scheduleName);

                        try
                        {
                            using (IRemoteActionSession session = Configuration.RsyncConnector.CreateSingleActionSession())
                            {
                                session.PerformAction(action);
                            }
                        }
                        catch (ScheduleNotFoundException)
                        {
                            // When the remote side reports no such schedule, the schedule obtained
                            // for ScheduleId is persisted and the same action is retried once; a
                            // second ScheduleNotFoundException propagates out of Recover.
                            Schedule schedule = Configuration.ScheduleHelper.GetIbardSchedule(ScheduleId);
                            Configuration.ScheduleHelper.Persist(schedule);

                            using (IRemoteActionSession session = Configuration.RsyncConnector.CreateSingleActionSession())
                            {
                                session.PerformAction(action);
                            }
                        }
                    }

                    // Builds the subtree for the source using the target's encryption, the stored
                    // compression and VSS flags, the target's database id and the schedule id;
                    // this also runs when the remote root already existed.
                    TargetSubtreeHandle.Create(LocalSourcePath, source.GetInfo(LocalSourcePath), new RemoteFileDescription(targetHandleElement.Encryption, CompressPackages, false), ForceVSS,
                        targetHandleElement.DatabaseId.Value, ScheduleId);
                }

                // The source is added again as a synchronization root only when the target was found.
                if (result)
                    Configuration.BackgroundSynchronizationManager.AddSynchronizationRoot(LocalSourcePath, true, SynchronizationType.NewBondLink);
            }

            // Returned on every path that completes, including a missing target, so the record is
            // discarded after any finished attempt; an exception leaves this line unreached.
            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        public override string ToString()
        {
            // Lists the compression flag and source path only; the schedule id is not shown.
            return string.Format("BackupToIBardRecoveryInfo [CompressPackages = {0}, LocalSourcePath = {1}]", CompressPackages,
                LocalSourcePath);
        }
    }
    public class BackupToIBardRecoveryInfoFactory : IBardCrashRecoveryFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BackupToIBardRecoveryInfoFactory"/> class.
        /// </summary>
        /// <param name="configuration">Recovery configuration.</param>
        /// <param name="loggedUserContext">Logged user context.</param>
        public BackupToIBardRecoveryInfoFactory(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
            : base(configuration, loggedUserContext)
        {
        }

        /// <summary>
        /// Gets the supported crash recovery type.
        /// </summary>
        protected override Type SupportedType
        {
            get
            {
                // Ties this factory to BackupToIBardRecoveryInfo records.
                return typeof(BackupToIBardRecoveryInfo);
            }
        }
    }
}
