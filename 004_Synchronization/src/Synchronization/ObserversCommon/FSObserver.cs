/*
 * Forms a chain of observers linked through Next, and each link keeps its own dictionary of
 * observed roots keyed by local path. Adding a root walks down the chain. A link that can observe
 * the root and does not yet hold it stores it and asks OnElementAdded whether to pass it on; any
 * other link sends it straight to Next. Removal drops the root from each link's dictionary, runs
 * OnElementRemoved only where something was removed, and forwards unless the caller's policy stops
 * it. Version changes run OnVersionChange on every link from head to tail.
 */
using Helpers;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using JalraNia.HighLevelLogic.ErrorHandling;
using GarraNia.Paths;
using TransferGroupsComponents;
using System.Collections.Generic;

namespace Synchronization.ObserversCommon
{
    /// <summary>
    /// This is main observing class for synchronization subsystem, it observes both active FS and remote 
    /// synchronization tasks and user intentions
    /// </summary>
    internal abstract class FSObserver
    {
        protected delegate void ObservedRootAction(ObservedRoot observedRoot);
        /// <summary>
        /// Visits only this link's roots, not those of Next. It holds _observedPathsLock for the
        /// whole loop, so other threads adding to or removing from this dictionary wait until every
        /// action has returned.
        /// </summary>
        protected void OnAllObservedRoots(ObservedRootAction passage)
        {
            lock (_observedPathsLock)
            {
                foreach (var value in _observedPaths.Values)
                {
                    passage(value);
                }
            }

        }

        /// <summary>
        /// A path appears at most once per link. The same ObservedRoot object can sit in several
        /// links when their OnElementAdded lets the add continue down the chain.
        /// </summary>
        private readonly Dictionary<IBardLocalPath, ObservedRoot> _observedPaths = new Dictionary<IBardLocalPath, ObservedRoot>();
        protected ISynchronizationDatabase SynchronizationDatabase { get { return _synchronizationDatabase; } }
        protected object _observedPathsLock = new object();
        protected readonly ILoggedUserContext _userContext;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IErrorHandler _errorHandler;
        private readonly ObserverHelper _observerHelper;

        /// <summary>
        /// A null value marks the tail of the chain, where adds, removes and version changes stop.
        /// </summary>
        public FSObserver Next { get; set; }

        /// <summary>
        /// Returns all observed roots
        /// </summary>
        public IDictionary<IBardLocalPath, ObservedRoot> ObservedPaths { get { return _observedPaths; } }
        public ObserverHelper ObserverHelper { get { return _observerHelper; } }

        /// <summary>
        /// Is called just before next level executes its OnVersionChange
        /// </summary>
        public virtual void OnVersionChange(int oldVersion)
        {
        }

        /// <summary>
        /// The walk is recursive and runs head first. With links A -&gt; B -&gt; C,
        /// A.ChangeVersion(3) runs A.OnVersionChange(3), then B's, then C's.
        /// </summary>
        public void ChangeVersion(int oldVersion)
        {
            OnVersionChange(oldVersion);
            if (Next != null)
            {
                Next.ChangeVersion(oldVersion);
            }
        }

        protected FSObserver(ILoggedUserContext userContext)
        {
            _userContext = userContext;
        }

        /// <summary>
        /// userContext is the only argument not checked for null.
        /// </summary>
        protected FSObserver(ISynchronizationDatabase synchronizationDatabase, IErrorHandler errorHandler, ObserverHelper observerHelper, ILoggedUserContext userContext)
        {
            if (synchronizationDatabase == null)
            {
                throw new System.ArgumentNullException("synchronizationDatabase");
            }
            if (errorHandler == null)
            {
                throw new System.ArgumentNullException("errorHandler");
            }
            if (observerHelper == null)
            {
                throw new System.ArgumentNullException("observerHelper");
            }
            _synchronizationDatabase = synchronizationDatabase;
            _errorHandler = errorHandler;
            _observerHelper = observerHelper;
            _userContext = userContext;
        }

        protected IErrorHandler ErrorHandling
        {
            get { return _errorHandler; }
        }

        public void AddSynchronizationRoot(ObservedRoot observedRoot, bool userNewRoot)
        {
            // Both tests must pass for this link to keep the root. A path already held here is not
            // stored again; instead it falls to the else branch and is handed on to Next.
            if (this.CanObserve(observedRoot) && !_observedPaths.ContainsKey(observedRoot.LocalPath))
            {
                lock (_observedPathsLock)
                {
                    _observedPaths.Add(observedRoot.LocalPath, observedRoot);
                }
                // If OnElementAdded returns anything other than ContinueAction, the chain ends
                // here and later links never see this root.
                if (this.OnElementAdded(observedRoot.LocalPath, userNewRoot) == ActionChainPolicy.ContinueAction && Next != null)
                {
                    Next.AddSynchronizationRoot(observedRoot, userNewRoot);
                }
            }
            else if (Next != null)
            {
                Next.AddSynchronizationRoot(observedRoot, userNewRoot);
            }
        }

        /// <summary>
        /// The default policy forwards the removal to every later link. Passing any other value
        /// removes the path only from this link.
        /// </summary>
        public void RemoveSynchronizationRoot(IBardLocalPath localPathToElement, ActionChainPolicy actionChainPolicy = ActionChainPolicy.ContinueAction)
        {
            bool removed = false;
            lock (_observedPathsLock)
            {
                if (_observedPaths.ContainsKey(localPathToElement))
                {
                    _observedPaths.Remove(localPathToElement);
                    removed = true;
                }
            }
            // The hook runs outside the lock, and only when this link actually held the path.
            if (removed)
            {
                this.OnElementRemoved(localPathToElement);
            }
            if (Next != null && actionChainPolicy == ActionChainPolicy.ContinueAction)
            {
                Next.RemoveSynchronizationRoot(localPathToElement); // always continue remove action once its initiated
            }
        }

        /// <summary>
        /// Tests whether observer can be added to chain; 
        /// </summary>
        protected abstract bool CanObserve(ObservedRoot localPath);

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        public virtual void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode)
        {
        }

        /// <summary>
        /// Defaults to true; EmptyFSObserver overrides it to return false.
        /// </summary>
        public virtual bool ShouldBeStarted
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Fills data structures according to new element added
        /// Must return ChainPolicy
        /// </summary>
        protected virtual ActionChainPolicy OnElementAdded(IBardLocalPath localPathToElement, bool userNewRoot)
        {
            return ActionChainPolicy.ContinueAction;
        }

        protected virtual void OnElementRemoved(IBardLocalPath localPathToElement)
        {
        }
    }
}
