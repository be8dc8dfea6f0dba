/*
 * Recovery info bound to one synchronization subtree. It holds an operation-lock handle that is
 * not serialized, plus the subtree's remote path, which is. When an instance is built directly it
 * holds the handle it was given. After deserialization Initialize uses the saved path to acquire
 * the lock again, and Dispose releases it.
 */
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using GarraNia.Paths;
using Helpers;
using System;

namespace CoreStructure.CrashRecovery
{
    [Serializable]
    public abstract class IBardCrashRecoveryInfo : IBardConfigurableRecoveryInfo
    {
        [NonSerialized]
        private ISynchronizationDatabaseSubtreeHandle _targetSubtreeHandle;

        private IBardVisualRemotePath _targetRemotePath;

        protected ISynchronizationDatabaseSubtreeHandle TargetSubtreeHandle => _targetSubtreeHandle;

        protected IBardVisualRemotePath TargetRemotePath => _targetRemotePath;

        /// <summary>
        /// The remote path is copied from the handle now so that it survives serialization, while
        /// the handle itself does not.
        /// </summary>
        public IBardCrashRecoveryInfo(ISynchronizationDatabaseSubtreeHandle targetSubtreeHandle)
        {
            if (targetSubtreeHandle == null)
            {
                throw new ArgumentNullException("targetSubtreeHandle");
            }

            _targetSubtreeHandle = targetSubtreeHandle;
            _targetRemotePath = targetSubtreeHandle.RemotePath;
        }

        public override void Initialize(IBardRecoveryConfiguration configuration, ILoggedUserContext loggedUserContext)
        {
            // The base call has to come first, because the reacquire below reads Configuration,
            // which it sets.
            base.Initialize(configuration, loggedUserContext);

            // Only a deserialized instance has a null handle here; an instance built by the
            // constructor keeps the handle it was given.
            if (_targetSubtreeHandle == null)
            {
                _targetSubtreeHandle = Configuration.SynchronizationHandlesManager.AcquireSubtreeOperationLock(_targetRemotePath);
            }
        }

        public override void Dispose()
        {
            // Nulling the field makes a second Dispose do nothing, and lets a later Initialize
            // acquire the lock again.
            if (_targetSubtreeHandle != null)
            {
                _targetSubtreeHandle.Dispose();
                _targetSubtreeHandle = null;
            }
        }
    }
}
