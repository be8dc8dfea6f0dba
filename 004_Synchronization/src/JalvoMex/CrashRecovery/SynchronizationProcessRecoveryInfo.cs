/*
 * Serializable crash-recovery records for synchronization work, built on a shared abstract base
 * that holds an ISynchronizationManager supplied through Init rather than through the constructor.
 * All three concrete records are tagged for the INITIALIZATION recovery cycle. Each Recover
 * returns RemoveInfoFromMemoryAndDatabase without touching the handle, so recovery simply discards
 * every record from memory and the database. One record holds a changes tree, its synchronization
 * time and the pending attempt requests. Another holds the same kind of tree plus a local path,
 * transfer group and file revisions. The third holds only a path and a group. The two
 * path-carrying records compare equal and hash by local path alone.
 */
using System;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using Helpers;
using GarraNia.Paths;
using Synchronization;

namespace JalvoMex.CrashRecovery
{
    [Serializable]
    internal abstract class AbstractSynchronizationProcessRecoveryInfo : ISynchronizationProcessRecoveryInfo
    {
        /// <summary>
        /// Assigned only by Init and stays null until Init runs; none of the records shown here
        /// read it.
        /// </summary>
        protected ISynchronizationManager SynchronizationManager { get; set; }

        /// <summary>
        /// Protected and parameterless, so instances come only through subclass constructors; the
        /// manager is not set at construction.
        /// </summary>
        protected AbstractSynchronizationProcessRecoveryInfo()
        {
        }

        #region ISynchronizationProcessRecoveryInfo Members

        /// <summary>
        /// Overwrites any earlier manager, so calling it a second time replaces the reference
        /// rather than failing.
        /// </summary>
        public void Init(ISynchronizationManager synchronizationManager)
        {
            this.SynchronizationManager = synchronizationManager;
        }

        public abstract BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle handle);

        /// <summary>
        /// Releases nothing by default, and none of the subclasses shown override it.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion ISynchronizationProcessRecoveryInfo Members
    }

    /// <summary>
    /// Snapshot of a changes tree, the attempt requests it covers and a synchronization time; all
    /// three are fixed at construction and exposed read-only.
    /// </summary>
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.INITIALIZATION)]
    [Serializable]
    internal class ChangesTreeRecoveryInfo : AbstractSynchronizationProcessRecoveryInfo, IChangesTreeRecoveryInfo
    {
        private readonly IQuickFSTree _fsTree;
        /// <summary>
        /// Kept by reference, so later changes made through the caller's collection show through
        /// Requests.
        /// </summary>
        private readonly System.Collections.Generic.ICollection<ISynchronizationAttemptRequestForRecovery> _requests;
        private readonly DateTime _synchronizationTime;

        public IQuickFSTree QuickTree
        {
            get { return _fsTree; }
        }

        public System.Collections.Generic.ICollection<ISynchronizationAttemptRequestForRecovery> Requests
        {
            get { return _requests; }
        }

        public DateTime SynchronizationTime
        {
            get { return _synchronizationTime; }
        }

        public ChangesTreeRecoveryInfo(IQuickFSTree fsTree,
            System.Collections.Generic.ICollection<ISynchronizationAttemptRequestForRecovery> requests,
            DateTime synchronizationTime)
        {
            // A null tree or request collection throws ArgumentNullException; the time is stored
            // unchecked, so default(DateTime) is accepted.
            if (object.ReferenceEquals(fsTree, null))
                throw new ArgumentNullException("fsTree");
            if (requests == null)
                throw new ArgumentNullException("requests");
            _fsTree = fsTree;
            _requests = requests;
            _synchronizationTime = synchronizationTime;
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle handle)
        {
            // The handle is not used; recovery only asks for this record to be dropped.
            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        public override string ToString()
        {
            // Returns a fixed label without any field values, unlike the other two records.
            return "ChangesTreeRecoveryInfo";
        }
    }

    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.INITIALIZATION)]
    [Serializable]
    internal class SynchronizationProcessRecoveryInfo : AbstractSynchronizationProcessRecoveryInfo, IActiveSearchSynchronizationProcessRecoveryInfo
    {
        /// <summary>
        /// Both fields can be changed through public setters; the constructor rejects a null path,
        /// but the LocalPath setter does not.
        /// </summary>
        private IBardLocalPath _localPath;
        private Guid _transferGroupGuid;

        public IBardLocalPath LocalPath
        {
            get { return _localPath; }
            set { _localPath = value; }
        }

        public Guid TransferGroupGuid
        {
            get { return _transferGroupGuid; }
            set { _transferGroupGuid = value; }
        }

        #region Public Methods

        public SynchronizationProcessRecoveryInfo(IBardLocalPath localPath, Guid transferGroup)
        {
            // Only the path is validated; any Guid, including Guid.Empty, is accepted as the
            // transfer group.
            if (localPath == null)
                throw new ArgumentNullException("localPath");
            LocalPath = localPath;
            TransferGroupGuid = transferGroup;
        }

        public override BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        /// <summary>
        /// Two records are equal when the comparer given to EqualityHelper finds their LocalPath
        /// values equal under ==. TransferGroupGuid plays no part, so records for the same path
        /// under different groups match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<SynchronizationProcessRecoveryInfo>.Equals(
                this,
                obj,
                new EqualityHelper<SynchronizationProcessRecoveryInfo>.EqualityHelperComparer<SynchronizationProcessRecoveryInfo>(
                    (info1, info2) => info1.LocalPath == info2.LocalPath
                    )
            );
        }

        public override int GetHashCode()
        {
            // Hashes LocalPath only, in line with the path-only Equals, so equal records share a
            // hash.
            return EqualityHelper<SynchronizationProcessRecoveryInfo>.GetHashCode(LocalPath);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("SynchronizationProcessRecoveryInfo [GroupGuid = {0}, LocalPath = {1}]", _transferGroupGuid, _localPath);
        }
    }

    /// <summary>
    /// Snapshot for a two-way update: the changes tree, local path, transfer group, synchronization
    /// time and a map from file id to FileRevision, all read-only after construction.
    /// </summary>
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.INITIALIZATION)]
    [Serializable]
    class TwoWayUpdateChangesTreeCrashRecoveryInfo : AbstractSynchronizationProcessRecoveryInfo, ITwoWayUpdateChangesTreeCrashRecoveryInfo
    {
        private readonly IQuickFSTree _fsTree;
        private readonly DateTime _synchronizationTime;
        private readonly IBardLocalPath _localPath;
        private readonly Guid _transferGroupGuid;
        private readonly System.Collections.Generic.IDictionary<long, FileRevision> _revisions;

        #region ITwoWayUpdateChangesTreeCrashRecoveryInfo Members

        public IQuickFSTree QuickTree
        {
            get { return _fsTree; }
        }

        public DateTime SynchronizationTime
        {
            get { return _synchronizationTime; }
        }

        public IBardLocalPath LocalPath
        {
            get
            {
                return _localPath;
            }
        }

        public Guid TransferGroupGuid
        {
            get { return _transferGroupGuid; }
        }

        public System.Collections.Generic.IDictionary<long, FileRevision> Revisions
        {
            get { return _revisions; }
        }
        #endregion

        public TwoWayUpdateChangesTreeCrashRecoveryInfo(IQuickFSTree fsTree, IBardLocalPath localPath, Guid transferGroupGuid,
            DateTime synchronizationTime, System.Collections.Generic.IDictionary<long, FileRevision> revisions)
        {
            // Every argument is stored as given; there are no null checks on the tree, path or
            // revision map.
            this._fsTree = fsTree;
            this._localPath = localPath;
            this._transferGroupGuid = transferGroupGuid;
            this._synchronizationTime = synchronizationTime;
            this._revisions = revisions;
        }

        #region Override

        public override BehaviourAfterRecovery Recover(CoreStructure.CrashRecovery.ICrashRecoveryInfoHandle handle)
        {
            return BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase;
        }

        #region To String Methods Override

        public override bool Equals(object obj)
        {
            // Equality looks only at LocalPath, so the tree, time, group and revisions are all
            // ignored.
            return EqualityHelper<TwoWayUpdateChangesTreeCrashRecoveryInfo>.Equals(
                this, obj,
                new EqualityHelper<TwoWayUpdateChangesTreeCrashRecoveryInfo>.EqualityHelperComparer<TwoWayUpdateChangesTreeCrashRecoveryInfo>(
                    (info1, info2) => info1.LocalPath == info2.LocalPath
                )
            );
        }

        public override int GetHashCode()
        {
            // The hash comes from the path field alone, consistent with the path-only Equals.
            return EqualityHelper<SynchronizationProcessRecoveryInfo>.GetHashCode(_localPath);
        }

        public override string ToString()
        {
            // Shows the group and path but not the tree, time or revisions.
            return string.Format("TwoWayUpdateChangesTreeRecoveryInfo [GroupGuid = {0}, LocalPath = {1}]", this._transferGroupGuid, this._localPath);
        }

        #endregion

        #endregion
    }
}
