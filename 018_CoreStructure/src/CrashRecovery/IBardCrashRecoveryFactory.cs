/*
 * Abstract factory that claims recovery info of one exact type and injects the shared
 * configuration and user context into it. A subclass only supplies SupportedType, as
 * GenericCrashRecoveryFactory does.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using System;

namespace CoreStructure.CrashRecovery
{
    public abstract class IBardCrashRecoveryFactory : ICrashRecoveryFactory
    {
        protected readonly ILoggedUserContext _loggedUserContext;

        protected abstract Type SupportedType { get; }

        protected IBardRecoveryConfiguration Configuration { get; }

        /// <summary>
        /// The configuration is required, but the user context is stored without a check and may be
        /// null.
        /// </summary>
        public IBardCrashRecoveryFactory(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            this.Configuration = configuration;
            _loggedUserContext = loggedUserContext;
        }

        public bool CanHandleType(Type t)
        {
            return t == SupportedType;
        }

        /// <summary>
        /// Info that does not derive from IBardConfigurableRecoveryInfo is left untouched.
        /// </summary>
        public virtual void Initialize(ICrashRecoveryInfo crashRecoveryInfo)
        {
            if (crashRecoveryInfo is IBardConfigurableRecoveryInfo bardInfo)
            {
                bardInfo.Initialize(this.Configuration, _loggedUserContext);
            }
        }
    }
}
