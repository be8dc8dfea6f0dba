/*
 * Base of a chain of observers linked through Next. AddSynchronizationRoot,
 * RemoveSynchronizationRoot and ChangeVersion each act on this observer and then forward to Next,
 * so one call on the head reaches the whole chain. Each observer keeps its own map from local path
 * to root, holding only the roots its CanObserve accepts, and guards that map with
 * observedPathsLock. Subclasses react through the OnElementAdded, OnElementRemoved,
 * OnVersionChange and EnqueueRequests hooks.
 */
using System;
using System.Collections.Generic;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using Helpers;
using GarraNia.Paths;

namespace Synchronization.ObserversCommon.Observers
{


    /// <summary>
    /// Detects changes in FS and informs DB
    /// </summary>
    public abstract class FSObserver
    {
        protected readonly ILoggedUserContext userContext;

        protected delegate void ObservedRootAction(ObservedRoot observedRoot);

        /// <summary>
        /// Leaves SynchronizationDatabase and ObserverHelper null, so a subclass built through this
        /// constructor must not use them.
        /// </summary>
        protected FSObserver(ILoggedUserContext userContext)
        {
            this.userContext = userContext;
        }

        /// <summary>
        /// Unlike the other constructor, the database and the helper must be non-null here, while
        /// userContext is not checked and may be null.
        /// </summary>
        protected FSObserver(ISynchronizationDatabase synchronizationDatabase,  ObserverHelper observerHelper,
            ILoggedUserContext userContext)
        {
            SynchronizationDatabase = synchronizationDatabase ??
                                      throw new ArgumentNullException("synchronizationDatabase");
            ObserverHelper = observerHelper ?? throw new ArgumentNullException("observerHelper");
            this.userContext = userContext;
        }

        protected abstract bool CanObserve(ObservedRoot localPath);

        public FSObserver Next { get; set; }

        private readonly Dictionary<IBardLocalPath, ObservedRoot> _observedPaths =
            new Dictionary<IBardLocalPath, ObservedRoot>();

        protected object observedPathsLock = new object();

        /// <summary>
        /// Runs passage on every root while holding observedPathsLock, so passage must not add or
        /// remove roots of this observer, because changing the dictionary during the foreach throws
        /// InvalidOperationException.
        /// </summary>
        protected void OnAllObservedRoots(ObservedRootAction passage)
        {
            lock (observedPathsLock)
            {
                foreach (var observedRoot in _observedPaths.Values)
                {
                    passage(observedRoot);
                }
            }
        }

        protected ISynchronizationDatabase SynchronizationDatabase { get; }

        /// <summary>
        /// Read-only view to the cached observed paths. It should never be modified from the outside.
        /// </summary>
        public IDictionary<IBardLocalPath, ObservedRoot> ObservedPaths => _observedPaths;

        public ObserverHelper ObserverHelper { get; }

        public virtual void OnVersionChange(int oldVersion)
        {
        }

        /// <summary>
        /// Runs this observer's hook before recursing into Next, so the hooks fire in chain order.
        /// </summary>
        public void ChangeVersion(int oldVersion)
        {
            OnVersionChange(oldVersion);
            Next?.ChangeVersion(oldVersion);
        }

        /// <summary>
        /// A root whose path is already present is not added a second time; it, and any root
        /// CanObserve refuses, goes straight to Next whatever policy applies.
        /// </summary>
        public void AddSynchronizationRoot(ObservedRoot observedRoot, bool userNewRoot)
        {
            //Check whether this way has already been added (two or more rules cover the same path) (because the makeSyncRoot rule requires all other rules without that path in target folder to be removed
            if (CanObserve(observedRoot) && !_observedPaths.ContainsKey(observedRoot.LocalPath))
            {
                lock (observedPathsLock)
                {
                    _observedPaths.Add(observedRoot.LocalPath, observedRoot);
                }



                // Only a root this observer accepted can stop propagation: if OnElementAdded
                // returns anything but ContinueAction, observers after this one never receive the
                // root.
                ActionChainPolicy actionChainPolicy = OnElementAdded(observedRoot.LocalPath, userNewRoot);
                if (actionChainPolicy == ActionChainPolicy.ContinueAction && Next != null)
                {
                    Next.AddSynchronizationRoot(observedRoot, userNewRoot);
                }
            }
            else
            {
                Next?.AddSynchronizationRoot(observedRoot, userNewRoot);
            }
        }

        public void RemoveSynchronizationRoot(IBardLocalPath localPathToElement,
            ActionChainPolicy actionChainPolicy = ActionChainPolicy.ContinueAction)
        {
            bool removed = false;
            lock (observedPathsLock)
            {
                if (_observedPaths.ContainsKey(localPathToElement))
                {
                    _observedPaths.Remove(localPathToElement);
                    removed = true;
                }
            }

            // The hook runs after the lock is released, and only when this observer actually held
            // the path.
            if (removed)
            {
                OnElementRemoved(localPathToElement);
            }

            // A caller passing any other policy limits removal to this observer; observers further
            // down are always asked with ContinueAction.
            if (Next != null && actionChainPolicy == ActionChainPolicy.ContinueAction)
            {
                Next.RemoveSynchronizationRoot(localPathToElement, ActionChainPolicy.ContinueAction);
            }
        }

        public virtual void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode, IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
        }

        public virtual bool ShouldBeStarted => true;

        /// <summary>
        /// The default lets every accepted root continue down the chain.
        /// </summary>
        protected virtual ActionChainPolicy OnElementAdded(IBardLocalPath localPathToElement, bool userNewRoot)
        {
            return ActionChainPolicy.ContinueAction;
        }

        protected virtual  void OnElementRemoved(IBardLocalPath localPathToElement)
        {
        }

    }
}
