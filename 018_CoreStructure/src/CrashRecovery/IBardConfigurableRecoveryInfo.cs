/*
 * Serializable base class for recovery info that needs the recovery configuration and the
 * logged-user context. Both fields are left out of serialization, so after loading they stay null
 * until Initialize is called, which IBardCrashRecoveryFactory.Initialize does for instances of
 * this class.
 */
using Helpers;
using System;

namespace CoreStructure.CrashRecovery
{
    [Serializable]
    public abstract class IBardConfigurableRecoveryInfo : ICrashRecoveryInfo
    {
        [NonSerialized]
        private IBardRecoveryConfiguration _config;

        [NonSerialized]
        protected ILoggedUserContext _loggedUserContext;

        /// <summary>
        /// Each subclass carries out its own recovery and tells the caller what to do with its
        /// stored info afterwards.
        /// </summary>
        public abstract BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle);

        protected IBardRecoveryConfiguration Configuration => _config;

        public virtual void Initialize(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
        {
            _config = configuration;
            _loggedUserContext = loggedUserContext;
        }

        /// <summary>
        /// Empty by default, for subclasses that own resources to override.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
