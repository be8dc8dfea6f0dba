/*
 * Holds two crash recovery entries for schedules. SchedulePersistCrashRecoveryInfo keeps a
 * Schedule and persists it again through the schedule helper. Its configuration and user context
 * are not serialized and are set by Initialize, which must run before Recover.
 * ScheduleDeleteCrashRecoveryInfo keeps a schedule id and name. It deletes the schedule from the
 * local store by id and from the remote store by name, using stores and a logger passed to its own
 * Initialize.
 */
using System;
using CoreStructure.CrashRecovery;
using CoreStructure.TaskScheduler;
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
    public class SchedulePersistCrashRecoveryInfo : ICrashRecoveryInfo
    {
        /// <summary>
        /// The only serialized state. Equality and hashing also depend on its Name.
        /// </summary>
        private readonly Schedule _scheduleToPersist;

        /// <summary>
        /// Restored only through Initialize. Until then Configuration returns null.
        /// </summary>
        [NonSerialized]
        private IBardRecoveryConfiguration _config;

        [NonSerialized]
        private ILoggedUserContext _loggedUserContext;

        public SchedulePersistCrashRecoveryInfo(Schedule scheduleToPersist)
        {
            _scheduleToPersist = scheduleToPersist;
        }

        protected IBardRecoveryConfiguration Configuration
        {
            get { return _config; }
        }

        public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // A lost connection keeps the entry for a retry. Any other error is logged and the
            // entry is removed.
            try
            {
                Configuration.ScheduleHelper.PersistWithoutRecoveryInfo(_scheduleToPersist);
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

        /// <summary>
        /// Virtual so that derived entries can extend the setup.
        /// </summary>
        public virtual void Initialize(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
        {
            _config = configuration;
            _loggedUserContext = loggedUserContext;
        }

        /// <summary>
        /// Hash and Equals both use only the schedule name. For example, two entries wrapping
        /// schedules named "Nightly" are equal even if their other settings differ.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityHelper<SchedulePersistCrashRecoveryInfo>.GetHashCode(_scheduleToPersist.Name);
        }

        public override bool Equals(object obj)
        {
            // Null or any other type is unequal. A subclass instance passes the is check.
            if (obj == null || !(obj is SchedulePersistCrashRecoveryInfo))
            {
                return false;
            }
            return _scheduleToPersist.Name == ((SchedulePersistCrashRecoveryInfo) obj)._scheduleToPersist.Name;
        }

        public void Dispose()
        {
        }
    }

    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterUnauthorizedSystemLogout |
                                             CrashRecoveryCycleType.ConnectionEstablished)]
    public class ScheduleDeleteCrashRecoveryInfo : ICrashRecoveryInfo
    {
        private long _scheduleId;
        private string _scheduleName;

        [NonSerialized]
        private ILocalSchedulesStore _localSchedulesPersistance;
        [NonSerialized]
        private IRemoteSchedulesStore _remoteSchedulesPersistance;
        [NonSerialized]
        private ILoggedUserContext _loggedUserContext;
        /// <summary>
        /// Unlike the other dependencies, this field has no NonSerialized attribute.
        /// </summary>
        private NLog.ILogger _logger;

        public ScheduleDeleteCrashRecoveryInfo(long scheduleId, string scheduleName)
        {
            _scheduleId = scheduleId;
            _scheduleName = scheduleName;
        }

        /// <summary>
        /// Recover has no try/catch, so a failure in either store propagates to the caller. All
        /// four dependencies must be set by Initialize first.
        /// </summary>
        public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            _logger.Info("ScheduleDeleteCrashRecoveryInfo: removing schedule Id={0} Name={1}", _scheduleId, _scheduleName);

            // The local row is deleted by id, then the local store is cleaned up, and then the
            // remote copy is deleted by name.
            _localSchedulesPersistance.DeleteById(_scheduleId);
            _localSchedulesPersistance.Cleanup();
            _remoteSchedulesPersistance.Delete(_scheduleName);

            _logger.Info("ScheduleDeleteCrashRecoveryInfo: ok");

            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        /// <summary>
        /// Supplies the stores, user context and logger that Recover relies on.
        /// </summary>
        public void Initialize(ILocalSchedulesStore local, IRemoteSchedulesStore remote, ILoggedUserContext loggedUserContext,
                               NLog.ILogger logger)
        {
            this._localSchedulesPersistance = local;
            this._remoteSchedulesPersistance = remote;
            this._loggedUserContext = loggedUserContext;
            this._logger = logger;
        }

        public void Dispose()
        {
        }
    }
}
