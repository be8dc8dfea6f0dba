/*
 * Base for synchronization requests: a request is bound to a transfer group, tried one or more
 * times, and then completed, unbound or disposed. Binding subscribes to the group's GroupObsoleted
 * event; when it fires, ShouldMakeComplete decides whether the request is completed or unbound for
 * reuse. TrySatisfyRequest runs the subclass's work and releases the preparing handle afterwards.
 * The path existence cache is passed only on the first try of a request that was not recovered.
 */
using System;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    public abstract partial class BaseSynchronizationRequest : ISynchronizationRequest, IDisposable
    {
        protected ITransferGroupPreparingHandle _preparingHandle;
        protected ObservedRootCollection<ObservedRoot> _currentGlobalCollection;
        protected Guid _synchronizationRequestId;
        protected ObserverHelper _observerHelper;
        private SynchronizationRequestState _state;
        protected IQuickFSTree _quickTree;
        /// <summary>
        /// Counts calls to TrySatisfyRequest; only the first call of a non-recovered request passes
        /// the path existence cache.
        /// </summary>
        private int _satysfactionTries;

        public SynchronizationRequestState State
        {
            get { return _state; }
            protected set
            {
                // Completed is never stored: Dispose runs instead and leaves the state Disposed.
                if (value == SynchronizationRequestState.Completed) Dispose();
                else _state = value;
            }
        }

        public ITransferGroup BoundedGroup { get; protected set; }

        public IQuickFSTree ChangesTree => _quickTree;

        public void Bind(ITransferGroup transferGroup, ITransferGroupPreparingHandle preparingHandle)
        {
            // A request is bound to only one group at a time; Unbind must come before the next
            // Bind.
            if (BoundedGroup != null) throw new InvalidOperationException("Group is already bounded.");
            BoundedGroup = transferGroup;
            _preparingHandle = preparingHandle;
            BoundedGroup.GroupObsoleted += OnGroupObsoleted;
            ReprotectRequest();
        }

        /// <summary>
        /// Method tries to satisfy this request and returns reaction of calling object.
        /// </summary>
        /// <param name="monitor">
        /// Backup state monitor is necessary to make other child data processing
        /// operations which are necessary to satisfy this request.
        /// </param>
        /// <returns>The flag indicating that this request should be moved.</returns>
        public AfterSatisfactionTrying TrySatisfyRequest(ITransferToken token, IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // Satisfying needs a bound group, which the subclasses pass on to the helper.
            if (BoundedGroup == null)
            {
                throw new InvalidOperationException(
                    "ActiveSynchronizationRequest has to be binded before satisfaction");
            }

            try
            {
                _satysfactionTries++;
                var stateBefore = State;
                State = SynchronizationRequestState.BindedPending;
                // The first try of a fresh request runs the work with the cache. A recovered
                // request, or any later try, runs the work without the cache only when
                // ShouldSynchronize is true; otherwise the request is removed. For example, with
                // the base ShouldSynchronize, a second try of a request whose CheckCompletion is
                // true gives RemoveRequest without doing any work.
                return _satysfactionTries == 1 && stateBefore != SynchronizationRequestState.BindedNewlyRecovered
                    ? TrySatisfyRequestInternal(token, monitor, pathExistenceCheckCache)
                    : ShouldSynchronize()
                        ? TrySatisfyRequestInternal(token, monitor, null)
                        : AfterSatisfactionTrying.RemoveRequest;
            } finally
            {
                // The preparing handle is released whether the work returns or throws.
                ReleasePreparingHandle();
            }
        }

        public void Unbind()
        {
            if (BoundedGroup == null) throw new InvalidOperationException("Request is unbounded");
            BoundedGroup.GroupObsoleted -= OnGroupObsoleted;
            BoundedGroup = null;
            // Going back to Unbinded lets the request be bound to another group, and the overrides
            // of IsRedundantTo treat it as fresh again.
            _state = SynchronizationRequestState.Unbinded;
            ReleasePreparingHandle();
            ReprotectRequest();
        }

        protected BaseSynchronizationRequest(IBardLocalPath localPath,
            ObservedRootCollection<ObservedRoot> currentGlobalCollection, ObserverHelper observerHelper)
        {
            _currentGlobalCollection = currentGlobalCollection ??
                                       throw new ArgumentNullException("currentGlobalCollection");
            _observerHelper = observerHelper;
            _synchronizationRequestId = Guid.Empty;
            _state = SynchronizationRequestState.Unbinded;
            LocalPath = localPath;
        }

        protected void ReleasePreparingHandle()
        {
            if (_preparingHandle == null) return;
            _preparingHandle.ReleaseHandle();
            _preparingHandle = null;
        }

        /// <summary>
        /// Removes the recovery handle if there is one, releases the preparing handle and marks the
        /// request Disposed. Repeated calls find both handles already null.
        /// </summary>
        public void Dispose()
        {
            if (_recoveryHandle != null)
            {
                _recoveryHandle.Remove();
                _recoveryHandle = null;
            }
            ReleasePreparingHandle();
            _state = SynchronizationRequestState.Disposed;
        }

        public abstract AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token,
            IFileBackupStateMonitor monitor, PathExistenceCheckCache pathExistenceCheckCache = null);

        public IBardLocalPath LocalPath { get; }

        public virtual bool IsRedundantTo(ISynchronizationRequest request)
        {
            return false;
        }

        public virtual bool CheckCompletion()
        {
            // By default a request counts as complete, so ShouldSynchronize is false and later
            // tries are dropped unless a subclass overrides this.
            return true;
        }

        public virtual bool ShouldSynchronize()
        {
            return !CheckCompletion();
        }

        public virtual bool ShouldMakeComplete()
        {
            return CheckCompletion();
        }

        protected void OnGroupObsoleted(object sender, EventArgs args)
        {
            // A disposed request ignores late events.
            if (State == SynchronizationRequestState.Disposed) return;
            var makeComplete = ShouldMakeComplete();
            OnGroupObsoletedInternal(makeComplete);
            // On completion the request is disposed and then unsubscribed. Otherwise Unbind
            // unsubscribes it, returns it to Unbinded and releases its handle.
            if (makeComplete)
            {
                State = SynchronizationRequestState.Completed;
                BoundedGroup.GroupObsoleted -= OnGroupObsoleted;
            } else
            {
                Unbind();
            }
        }

        public virtual void SiftRequest(IQuickFSTree request)
        {
        }
    }
}
