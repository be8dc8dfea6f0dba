/*
 * Builds the recovery-info objects for synchronization processes and rebinds them after a crash.
 * Each internal Create method wraps its arguments in a concrete recovery-info object; the
 * changes-tree variant first wraps the local path and transfer group in a single attempt request.
 * Through ICrashRecoveryFactory, CanHandleType accepts types assignable to
 * ISynchronizationProcessRecoveryInfo. Initialize then passes such objects the
 * SynchronizationManager value held at call time.
 */
using System;
using System.Collections.Generic;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using JalvoMex.CrashRecovery;
using GarraNia.Paths;
using JalvoMex.ObserversCommon;

namespace Synchronization.CrashRecovery
{
    public class SynchronizationProcessRecoveryInfoFactory : ICrashRecoveryFactory
    {
        /// <summary>
        /// Settable from outside but readable only within this class; Initialize is its sole reader
        /// here.
        /// </summary>
        public ISynchronizationManager SynchronizationManager { private get; set; }

        internal IActiveSearchSynchronizationProcessRecoveryInfo CreateActiveSearchRecoveryInfo(IBardLocalPath localPath, Guid transferGroup)
        {
            return new SynchronizationProcessRecoveryInfo(localPath, transferGroup);
        }

        internal IChangesTreeRecoveryInfo CreateChangesTreeRecoveryInfo(IBardLocalPath localPath, Guid transferGuid, IQuickFSTree fsTree, DateTime synchronizationTime)
        {
            SynchronizationAttemptForRecovery request = new SynchronizationAttemptForRecovery(transferGuid, localPath);
            // The request set starts with exactly this one request.
            HashSet<ISynchronizationAttemptRequestForRecovery> requests = new HashSet<ISynchronizationAttemptRequestForRecovery> { request };
            return new ChangesTreeRecoveryInfo(fsTree, requests, synchronizationTime);
        }

        internal ITwoWayUpdateChangesTreeCrashRecoveryInfo CreateTwoWayUpdateChangesTreeRecoveryInfo(IBardLocalPath localPath, Guid transferGuid, IQuickFSTree fsTree, DateTime synchronizationTime, IDictionary<long, FileRevision> revisions)
        {
            return new TwoWayUpdateChangesTreeCrashRecoveryInfo(fsTree, localPath, transferGuid, synchronizationTime, revisions);
        }

        #region ICrashRecoveryFactory implementation

        public bool CanHandleType(Type t)
        {
            // Matches the interface itself and every type implementing it; Initialize's cast
            // depends on this same test.
            return typeof(ISynchronizationProcessRecoveryInfo).IsAssignableFrom(t);
        }

        public void Initialize(ICrashRecoveryInfo crashRecoveryInfo)
        {
            ISynchronizationProcessRecoveryInfo info = crashRecoveryInfo as ISynchronizationProcessRecoveryInfo;
            if (info != null)
            {
                info.Init(SynchronizationManager);
                return;
            }
            // Reached when Initialize receives an object that is not
            // ISynchronizationProcessRecoveryInfo, for example one that was never checked with
            // CanHandleType first.
            throw new Exception("Can't actually handle type. Something is wrong with CanHandleType.");
        }

        #endregion
    }
}
