using System;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using TransferGroupsComponents;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    /// <summary>
    /// Master class for all synchronization requests
    /// </summary>
    internal abstract class BaseSynchronizationRequest<TRecoveryType> : ISynchronizationRequest
        where TRecoveryType : class, ICrashRecoveryInfo
    {
        
        private readonly ICrashRecoveryManager _crashManager;

        /// <summary>
        /// Path for which current request relates to.
        /// </summary>
        private readonly IBardLocalPath _localPath;

        protected TRecoveryType _crashRecoveryInfo;
        protected ITransferGroupPreparingHandle _preparingHandle;
        protected ObservedRootCollection<ObservedRoot> _currentGlobalCollection;
        protected Guid _synchronizationRequestId;
        private ITransferGroup _boundedGroup;
        protected ICrashRecoveryInfoHandle _recoveryHandle;
        protected ObserverHelper _observerHelper;
        private SynchronizationRequestState _state;


        
        public SynchronizationRequestState State
        {
            get
            {
                return _state;
            }
            // Setting Completed disposes the request; _state becomes Disposed and never holds
            // Completed.
            protected set
            {
                if (value == SynchronizationRequestState.Completed)
                {
                    Dispose();
                }
                else
                {
                    this._state = value;
                }
            }
        }
        
        public ITransferGroup BoundedGroup
        {
            get
            {
                return _boundedGroup;
            }
            protected set
            {
                this._boundedGroup = value;
            }
        }

        protected CoreStructure.HighLevel.BGSynchronizationManagement.IQuickFSTree _quickTree;
        public CoreStructure.HighLevel.BGSynchronizationManagement.IQuickFSTree ChangesTree
        {
            get
            {
                return _quickTree;
            }
        }

        /// <summary>
        /// Throws when the request is already bound. Rebinding updates the crash record, so a
        /// restart knows the group.
        /// </summary>
        public void Bind(ITransferGroup transferGroup, ITransferGroupPreparingHandle preparingHandle)
        {
            if (BoundedGroup != null)
            {
                throw new InvalidOperationException("Group is already bounded.");
            }
            _boundedGroup = transferGroup;
            _preparingHandle = preparingHandle;
            _boundedGroup.GroupObsoleted += OnGroupObsoleted;
            ReprotectRequest();
        }

        private int _satysfactionTries = 0;
        public AfterSatisfactionTrying TrySatisfyRequest(ITransferToken token)
        {
            if (BoundedGroup == null)
            {
                throw new InvalidOperationException("ActiveSynchronizationRequest has to be binded before satisfaction");
            }

            try
            {
                _satysfactionTries++;
                // The first try on a fresh request runs without a completion check. Later tries,
                // and a first try after crash recovery, run only if ShouldSynchronize still says
                // work remains.
                SynchronizationRequestState oldState = State;
                State = SynchronizationRequestState.BindedPending;
                if (_satysfactionTries == 1 && oldState != SynchronizationRequestState.BindedNewlyRecovered)
                {
                    return TrySatisfyRequestInternal(token);
                }
                else
                {
                    if (ShouldSynchronize())
                    {
                        return TrySatisfyRequestInternal(token);
                    }
                    return AfterSatisfactionTrying.RemoveRequest;
                }
            }
            finally
            {
                // The preparing handle is released whether the try succeeds, returns early or
                // throws.
                ReleasePreparingHandle();
            }
        }

        public abstract AfterSatisfactionTrying TrySatisfyRequestInternal(ITransferToken token);

        public void Unbind()
        {
            if (BoundedGroup == null)
            {
                throw new InvalidOperationException("Request is unbounded");
            }

            BoundedGroup.GroupObsoleted -= this.OnGroupObsoleted;
            BoundedGroup = null;
            // Sets the field directly; going through State could run its Completed logic.
            _state = SynchronizationRequestState.Unbinded;
            ReleasePreparingHandle();
            ReprotectRequest();
        }


        private BaseSynchronizationRequest(ObservedRootCollection<ObservedRoot> currentGlobalCollection, ICrashRecoveryManager crashManager, ObserverHelper observerHelper)
        {
            if ((object)crashManager == null)
            {
                throw new ArgumentNullException(nameof(crashManager));
            }
            if ((object)currentGlobalCollection == null)
            {
                throw new ArgumentNullException(nameof(currentGlobalCollection));
            }
            _crashManager = crashManager;
            _currentGlobalCollection = currentGlobalCollection;
            _observerHelper = observerHelper;
            // The request id starts empty in both construction paths.
            _synchronizationRequestId = Guid.Empty;
        }

        protected BaseSynchronizationRequest(IBardLocalPath localPath, 
            ObservedRootCollection<ObservedRoot> currentGlobalCollection, 
            ICrashRecoveryManager crashManager, ObserverHelper observerHelper) 
            : this(currentGlobalCollection, crashManager, observerHelper)
        {
            this._state = SynchronizationRequestState.Unbinded;
            _localPath = localPath;            
        }


        protected BaseSynchronizationRequest(ObservedRootCollection<ObservedRoot> currentGlobalCollection,
            TRecoveryType crashInfo,
            ICrashRecoveryInfoHandle crashHandle,
            ICrashRecoveryManager crashManager, 
            TransferGroupsComponents.IUploadTasksStatistics statistics, ObserverHelper observerHelper)
            : this(currentGlobalCollection, crashManager, observerHelper)
        {
            if ((object)crashInfo == null)
            {
                throw new ArgumentNullException(nameof(crashInfo));
            }
            if ((object)crashHandle == null)
            {
                throw new ArgumentNullException(nameof(crashHandle));
            }

            _crashRecoveryInfo = crashInfo;
            _recoveryHandle = crashHandle;

            Guid localHostId;
            // Recovery data gives the local path and host id; an empty host id means the request
            // was saved before it was bound.
            ObserverHelper.GetFromRecoveryInfo(_crashRecoveryInfo, out _localPath, out localHostId);
            try
            {
                // A root no longer in the collection raises ElementNotFoundException, and the
                // request is recovered as unbound.
                var remoteId = _currentGlobalCollection.GetRootForPath(this.LocalPath).RootNode.RemoteId;
                if (localHostId != Guid.Empty)
                {
                    if (remoteId != null)
                    {
                        // Roots with a remote id get a files transfer group for that id; others
                        // get a plain transfer group for the host.
                        _boundedGroup = statistics.CreateFilesTransferGroup(localHostId, remoteId.Value);
                    }
                    else
                    {
                        _boundedGroup = statistics.CreateTransferGroup(localHostId);
                    }

                    _preparingHandle = _boundedGroup.CreatePreparingHandle();
                    _boundedGroup.GroupObsoleted += OnGroupObsoleted;
                    _state = SynchronizationRequestState.BindedNewlyRecovered;
                }
                else
                {
                    _state = SynchronizationRequestState.Unbinded;
                }

            }
            catch (ElementNotFoundException)
            {
                this._state = SynchronizationRequestState.Unbinded;
            }
        }

        protected void ReleasePreparingHandle()
        {
            if (_preparingHandle != null)
            {
                _preparingHandle.ReleaseHandle();
                _preparingHandle = null;
            }
        }

        protected void OnGroupObsoleted(object sender, EventArgs args)
        {
            // Group events that arrive after disposal are ignored.
            if (State == SynchronizationRequestState.Disposed)
            {
                return;
            }
            bool resultComplete = ShouldMakeComplete();
            OnGroupObsoletedInternal(resultComplete);
            if (resultComplete)
            {
                // Unsubscribe after Completed has disposed the request, so the group will not call
                // it again.
                this.State = SynchronizationRequestState.Completed;
                _boundedGroup.GroupObsoleted -= OnGroupObsoleted;
            }
            else
            {
                // When the work is not finished, the request returns to the unbound state so it
                // can be bound to a new group.
                Unbind();
            }
        }

        protected virtual void OnGroupObsoletedInternal(bool completed)
        {
        }

        /// <summary>
        /// Removes the crash record and releases the handle. Calling it again is harmless, since
        /// both are cleared to null.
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

        /// <summary>
        /// Gets fixed local path associated with the current task.
        /// If one wants to safely manipulate this value, he wsould better make a copy of it
        /// </summary>
        public IBardLocalPath LocalPath
        {
            get
            {
                return _localPath;
            }
        }


        public virtual bool IsRedundantTo(ISynchronizationRequest request)
        {
            return false;
        }

        /// <summary>
        /// Tests whether request was actually performed. Is needed when request was done
        /// remotely and we are only enquiring status, or when we need to check it before
        /// retrying
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckCompletion()
        {
            return true;
        }

        /// <summary>
        /// By default a request still needs to synchronize only while CheckCompletion reports it
        /// unfinished.
        /// </summary>
        public virtual bool ShouldSynchronize()
        {
            return !CheckCompletion();
        }

        public virtual bool ShouldMakeComplete()
        {
            return CheckCompletion();
        }

        /// <summary>
        /// Does nothing for requests that were never protected. The new record is registered before
        /// the old one is removed, so a crash between the two still leaves one record.
        /// </summary>
        protected virtual void ReprotectRequest()
        {
            if (_crashRecoveryInfo == null)
                return;
            var newCrashRecoveryInfo = CreateRequestRecoveryInfo();
            var newHandle = _crashManager.Register(newCrashRecoveryInfo);
            ICrashRecoveryInfoHandle oldHandle = this._recoveryHandle;
            _recoveryHandle = newHandle;
            _crashRecoveryInfo = newCrashRecoveryInfo;
            oldHandle.Remove();
        }

        /// <summary>
        /// Calling it again does nothing; only the first call registers a crash record.
        /// </summary>
        public virtual void ProtectRequest()
        {
            if (_crashRecoveryInfo != null)
                return;
            _crashRecoveryInfo = CreateRequestRecoveryInfo();
            _recoveryHandle = _crashManager.Register(_crashRecoveryInfo);
        }

        protected abstract TRecoveryType CreateRequestRecoveryInfo();

        /// <summary>
        /// The default does nothing, so a request keeps all its changes unless a subclass overrides
        /// this.
        /// </summary>
        public virtual void SiftRequest(CoreStructure.HighLevel.BGSynchronizationManagement.IQuickFSTree request)
        {

        }
    }
}
