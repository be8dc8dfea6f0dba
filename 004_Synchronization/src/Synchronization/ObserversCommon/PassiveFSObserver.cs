/*
 * Adds to the observer chain a set of roots that a passive observer failed to watch, plus three
 * events. The events ask subscribers to run a one-time active search, report that observing a root
 * failed, or request that a root be observed. A failure raises TaskObservingFailed and then adds
 * the root to the unwatched set. An observing request removes the root from that set and then
 * raises TaskObservingRequest. Both steps run under _unwatchedPathsLock, so the two cannot
 * interleave. The collection overloads handle one root at a time, taking the lock separately for
 * each.
 */
#region using

using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers;
using GarraNia.Paths;
using JalraNia.HighLevelLogic.ErrorHandling;

#endregion

namespace Synchronization.ObserversCommon
{
    internal abstract class PassiveFSObserver : FSObserver
    {
        /// <summary>
        /// Holds roots whose observing failed and that no observing request has cleared since.
        /// Because it is a set, failing the same root twice leaves one entry.
        /// </summary>
        private readonly HashSet<ObservedRoot> _unwatchedPaths = new HashSet<ObservedRoot>();
        private readonly object _unwatchedPathsLock = new object();

        /// <summary>
        /// Hands out the set itself; the lock covers only the read of the field.
        /// </summary>
        protected ICollection<ObservedRoot> UnwatchedPaths
        {
            get
            {
                lock (_unwatchedPathsLock)
                {
                    return _unwatchedPaths;
                }
            }
        }

        protected PassiveFSObserver(ISynchronizationDatabase synchronizationDatabase, IErrorHandler errorHandler,
                                    ObserverHelper observerHelper, ILoggedUserContext context)
            : base(synchronizationDatabase, errorHandler, observerHelper, context)
        {
        }

        private readonly ThreadSafeEventWrapper<LocalPathEventArgs> _safeActiveSearchReqestEvent = new ThreadSafeEventWrapper<LocalPathEventArgs>();

        public event EventHandler<LocalPathEventArgs> OneTimeActiveSearchReqest
        {
            add { _safeActiveSearchReqestEvent.AddHandler(value); }
            remove { _safeActiveSearchReqestEvent.RemoveHandler(value); }
        }

        /// <summary>
        /// The event carries only the root's LocalPath, not the root itself.
        /// </summary>
        protected void OnActiveSearchRequest(IObservedRoot observedRoot)
        {
            _safeActiveSearchReqestEvent.Raise(this, new LocalPathEventArgs(observedRoot.LocalPath));
        }

        /// <summary>
        /// Generic, so a collection of any ObservedRoot subtype can be passed; one event is raised
        /// per root.
        /// </summary>
        protected void OnActiveSearchRequest<T>(ICollection<T> observedPaths) where T : ObservedRoot
        {
            foreach (var path in observedPaths)
            {
                OnActiveSearchRequest(path);
            }
        }

        private readonly ThreadSafeEventWrapper<ObservedRootEventArgs> _safeTaskObservingFailedEvent = new ThreadSafeEventWrapper<ObservedRootEventArgs>();

        public event EventHandler<ObservedRootEventArgs> TaskObservingFailed
        {
            add { _safeTaskObservingFailedEvent.AddHandler(value); }
            remove { _safeTaskObservingFailedEvent.RemoveHandler(value); }
        }

        /// <summary>
        /// Raises the event first and then marks the root unwatched, with the lock held across both
        /// steps.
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
        /// Generic over T so collections of ObservedRoot subtypes fit. The lock is taken and
        /// released once for each root, not once for the whole collection.
        /// </summary>
        protected void OnTaskObservingFailed<T>(ICollection<T> observedPaths) where T : ObservedRoot
        {
            foreach (var observedPath in observedPaths)
            {
                OnTaskObservingFailed(observedPath);
            }
        }

        private readonly ThreadSafeEventWrapper<ObservedRootEventArgs> _safeTaskObservingRequestEvent = new ThreadSafeEventWrapper<ObservedRootEventArgs>();

        public event EventHandler<ObservedRootEventArgs> TaskObservingRequest
        {
            add { _safeTaskObservingRequestEvent.AddHandler(value); }
            remove { _safeTaskObservingRequestEvent.RemoveHandler(value); }
        }

        /// <summary>
        /// A root that is not in the set is simply not removed. The event is still raised either
        /// way.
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
        /// Unlike the generic overloads, this one accepts only ICollection&lt;ObservedRoot&gt;.
        /// </summary>
        protected void OnTaskObservingRequest(ICollection<ObservedRoot> observedPaths)
        {
            foreach (var observedPath in observedPaths)
            {
                OnTaskObservingRequest(observedPath);
            }
        }
        
    }

    internal class LocalPathEventArgs : EventArgs
    {
        public IBardLocalPath LocalPath { get; private set; }

        public LocalPathEventArgs(IBardLocalPath localPath)
        {


            LocalPath = localPath;
        }
    }

    internal class ObservedRootEventArgs : EventArgs
    {
        internal ObservedRoot ObservedRoot { get; private set; }

        internal ObservedRootEventArgs(ObservedRoot observedRoot)
        {
            this.ObservedRoot = observedRoot;
        }
    }
}
