/*
 * Base for observers that report through three events instead of acting directly: a request for a
 * one-time active search of a root's local path, a notice that observing a root failed, and a
 * request to observe a root. The failure and request notices also maintain _unwatchedPaths, the
 * set of roots whose observation failed and has not been requested again. Each event is raised
 * through a ThreadSafeEventWrapper, and the two small EventArgs classes carry either just the path
 * or the whole root.
 */
using System;
using System.Collections.Generic;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers;
using GarraNia.Paths;

namespace Synchronization.ObserversCommon.Observers
{

    /// <summary>
    /// Carries only the path, because the active search request needs nothing else from the root.
    /// </summary>
    internal class LocalPathEventArgs : EventArgs
    {
        public IBardLocalPath LocalPath
        {
            get;
            private set;
        }

        public LocalPathEventArgs(IBardLocalPath localPath)
        {
            LocalPath = localPath;
        }
    }

    internal class ObservedRootEventArgs : EventArgs
    {
        internal ObservedRoot ObservedRoot
        {
            get;
            private set;
        }

        internal ObservedRootEventArgs(ObservedRoot observedRoot)
        {
            this.ObservedRoot = observedRoot;
        }
    }

    /// <summary>
    /// Analyzes LastSeen and LastModified models and decides, whether to inform DB about changes
    /// </summary>
    internal abstract class PassiveFSObserver : FSObserver
    {
        /// <summary>
        /// A failure adds a root here and a later observing request removes it; the HashSet makes a
        /// repeated failure for the same root a no-op.
        /// </summary>
        private readonly HashSet<ObservedRoot> _unwatchedPaths = new HashSet<ObservedRoot>();
        private readonly object _unwatchedPathsLock = new object();

        public event EventHandler<LocalPathEventArgs> OneTimeActiveSearchReqest
        {
            add { _safeActiveSearchReqestEvent.AddHandler(value); }
            remove { _safeActiveSearchReqestEvent.RemoveHandler(value); }
        }

        private readonly ThreadSafeEventWrapper<LocalPathEventArgs> _safeActiveSearchReqestEvent =
            new ThreadSafeEventWrapper<LocalPathEventArgs>();

        /// <summary>
        /// Sends only the root's LocalPath, not the root itself.
        /// </summary>
        protected void OnActiveSearchRequest(IObservedRoot observedRoot)
        {
            _safeActiveSearchReqestEvent.Raise(this, new LocalPathEventArgs(observedRoot.LocalPath));
        }

        protected void OnActiveSearchRequest<T>(ICollection<T> observedPaths) where T:ObservedRoot
        {
            foreach (var observedPath in observedPaths)
            {
                OnActiveSearchRequest(observedPath);
            }
        }

        public event EventHandler<ObservedRootEventArgs> TaskObservingFailed
        {
            add { _safeTaskObservingFailedEvent.AddHandler(value); }
            remove { _safeTaskObservingFailedEvent.RemoveHandler(value); }
        }

        private readonly ThreadSafeEventWrapper<ObservedRootEventArgs> _safeTaskObservingFailedEvent =
            new ThreadSafeEventWrapper<ObservedRootEventArgs>();


        /// <summary>
        /// The event is raised before the root is recorded and inside the lock, so handlers run
        /// while holding _unwatchedPathsLock and do not yet find the root in the set.
        /// </summary>
        protected void OnTaskObservingFailed(ObservedRoot observedPath)
        {
            lock (_unwatchedPathsLock)
            {
                _safeTaskObservingFailedEvent.Raise(this, new ObservedRootEventArgs(observedPath));
                _unwatchedPaths.Add(observedPath);
            }
        }

        /// <summary>
        /// Each root takes the lock separately, so other threads may interleave between roots of
        /// the same collection.
        /// </summary>
        protected void OnTaskObservingFailed<T>(ICollection<T> observedPaths) where T : ObservedRoot
        {
            foreach (var observedPath in observedPaths)
            {
                OnTaskObservingFailed(observedPath);
            }
        }

        public event EventHandler<ObservedRootEventArgs> TaskObservingRequest
        {
            add { _safeTaskObservingRequestEvent.AddHandler(value); }
            remove { _safeTaskObservingRequestEvent.RemoveHandler(value); }
        }

        private readonly ThreadSafeEventWrapper<ObservedRootEventArgs> _safeTaskObservingRequestEvent =
            new ThreadSafeEventWrapper<ObservedRootEventArgs>();

        /// <summary>
        /// Clears any failure mark before raising, under the same lock as the failure path, so a
        /// failure and a request for the same root never interleave.
        /// </summary>
        protected void OnTaskObservingRequest(ObservedRoot observedPath)
        {
            lock (_unwatchedPathsLock)
            {
                if (_unwatchedPaths.Contains(observedPath))
                {
                    _unwatchedPaths.Remove(observedPath);
                }
                _safeTaskObservingRequestEvent.Raise(this, new ObservedRootEventArgs(observedPath));
            }
        }

        /// <summary>
        /// Takes exactly ICollection&lt;ObservedRoot&gt;, unlike the generic failure overload.
        /// </summary>
        protected void OnTaskObservingRequest(ICollection<ObservedRoot> observedPaths)
        {
            foreach (var localPath in observedPaths)
            {
                OnTaskObservingRequest(localPath);
            }
        }

        protected PassiveFSObserver(ISynchronizationDatabase synchronizationDatabase, ObserverHelper observerHelper, 
            ILoggedUserContext context)
            : base(synchronizationDatabase, observerHelper, context)
        {
        }

    }

}
