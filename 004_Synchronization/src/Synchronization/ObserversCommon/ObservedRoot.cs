/*
 * Holds the state that observers share for one synchronized local path. This covers the database's
 * root node and filter for that path, an optional cache of the elements below it, a tree of
 * outstanding changes, and a list of pending synchronization requests. AddSynchronizationRequest
 * sifts a new request against that tree and against every pending request's tree. It keeps the
 * request only if changes remain and no pending request is redundant to it; kept requests are
 * protected and dropped ones are disposed. Update and UpdateWithCache refresh the root data from
 * the database and report any failure as false. ObservedRootProcessed wraps an ObservedRoot and
 * forwards every member to it.
 */
using System;
using System.Collections.Generic;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using JalraNia.HighLevelLogic.ErrorHandling;
using Synchronization.PassiveObservers;
using Synchronization.ObserversCommon.SynchronizationRequests;
using UsnJorunalReader.Exceptions;

namespace Synchronization.ObserversCommon
{
    internal class ObservedRoot : IObservedRoot
    {
        public IBardLocalPath LocalPath
        {
            get
            {
                return _localPath;
            }
            set
            {
                _localPath = value;
            }
        }

        /// <summary>
        /// Set only by Update, from the database's parent-root lookup for LocalPath. It is null
        /// whenever that lookup returned null.
        /// </summary>
        public ISynchronizationRoot RootNode { get; private set; }
        /// <summary>
        /// Set only by Update. A root whose FilterID is 0 gets the database's default filter; any
        /// other root gets its own filter.
        /// </summary>
        public IFileFilter FileFilter { get; private set; }
        /// <summary>
        /// Set only by UpdateWithCache, and null until a call to it succeeds.
        /// </summary>
        public IElementsCache ElementsCache { get; private set; }
        public bool AcceptedByWatcher { get; set; }


        private readonly List<ISynchronizationRequest> _synchronizationRequests = new List<ISynchronizationRequest>();
        /// <summary>
        /// _requestsLock guards the request list, while _cacheLock below serialises Update and
        /// UpdateWithCache.
        /// </summary>
        private readonly object _requestsLock = new object();
        private readonly object _cacheLock = new object();

        //This is full tree of unsatistified chenges in child elements of ObservedPath + state of ObserverPath itself
        private readonly IQuickFSTree _globalChangesTree = new QuickFSTree();
        protected readonly Guid _objectId = Guid.NewGuid();

        //it states last time , when any kind of active search was performed on this path
        public DateTime LastActiveSearch { get; set; }        

        public SynchronizationType SynchronizationType { get; private set; }
        
        public object SynchronizationRequestLock
        {
            get { return _requestsLock; }
        }

        /// <summary>
        /// Returns the list itself, not a copy, and the lock is released before the caller uses it.
        /// Any iteration that must not overlap adds or removes has to take
        /// SynchronizationRequestLock, as EnumActions does.
        /// </summary>
        public ICollection<ISynchronizationRequest> SynchronizationRequests
        {
            get
            {
                lock (_requestsLock)
                {
                    return _synchronizationRequests;
                }
            }

        }

        public IQuickFSTree GlobalChangesTree
        {
            get
            {
                return _globalChangesTree;
            }
        }

        /// <summary>
        /// Only the database is checked for null. RootNode, FileFilter and ElementsCache stay unset
        /// until Update or UpdateWithCache runs.
        /// </summary>
        internal ObservedRoot(ISynchronizationDatabase synchronizationDatabase, IBardLocalPath localPath, SynchronizationType synchronizationType, ILoggedUserContext loggedUserContext)
        {
            if (synchronizationDatabase == null)
            {
                throw new ArgumentNullException(nameof(synchronizationDatabase));
            }

            _loggedUserContext = loggedUserContext;
            AcceptedByWatcher = false;
            SynchronizationDatabase = synchronizationDatabase;
            _localPath = localPath;
            SynchronizationType = synchronizationType;
        }


        [NonSerialized]
        protected readonly ISynchronizationDatabase SynchronizationDatabase;
        [NonSerialized]
        private readonly ILoggedUserContext _loggedUserContext;
        private IBardLocalPath _localPath;
        private int _activelyRot;

        /// <summary>
        /// Both sifts run before the redundancy and emptiness tests, so those tests judge only what
        /// is left of the new request after sifting.
        /// </summary>
        public void AddSynchronizationRequest(ISynchronizationRequest request)
        {
            lock (_requestsLock)
            {
                // We try to satisfy current request
                request.SiftRequest(_globalChangesTree);
                _synchronizationRequests.ForEach(existingRequest =>
                {
                    request.SiftRequest(existingRequest.ChangesTree);
                });

                // Redundancy is asked of each existing request about the new one. An empty list
                // gives true, so with no pending requests only the change test decides.
                bool hasNoRedundant = _synchronizationRequests.Find(req => req.IsRedundantTo(request)) == null;
                bool hasChanges = request.ChangesTree.HasAtLeast(1);

                // All request we return now has actual uncompleted changes
                if (hasNoRedundant && hasChanges)
                {
                    // The request is protected before it joins the list, so a kept request
                    // registers its crash record if its type provides one. A rejected request is
                    // disposed here, and the caller should not reuse it.
                    request.ProtectRequest();
                    _synchronizationRequests.Add(request);
                }
                else
                {
                    request.Dispose();
                }
            }
        }

        public void RemoveSynchronizationRequest(ISynchronizationRequest request)
        {
            lock (_requestsLock)
            {
                _synchronizationRequests.Remove(request);
            }
        }        

        /// <summary>
        /// Returns false instead of throwing, both when no parent root exists and on any exception.
        /// If the filter lookup throws, RootNode has already been replaced while FileFilter keeps
        /// its earlier value.
        /// </summary>
        public bool Update()
        {
            lock (_cacheLock)
            {
                try
                {
                    RootNode = SynchronizationDatabase.FindParentRootNode(LocalPath);
                    if (RootNode == null)
                        return false;
                    FileFilter = RootNode.FilterID == default(long)
                                     ? SynchronizationDatabase.GetDefaultFilter()
                                     : SynchronizationDatabase.GetFilter(RootNode);
                    return true;
                }
                catch (CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions.ElementNotFoundException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The nested lock taken in Update is the same _cacheLock on the same thread, and C# locks
        /// are reentrant, so it does not block. The cache flag is inverted: cacheElements true
        /// passes false as the second argument to GetAllElementBelowCached. The cache is built for
        /// RootNode.LocalPath rather than for LocalPath.
        /// </summary>
        public bool UpdateWithCache(bool cacheElements = true, bool getModifiedElementsOnly = false)
        {
            lock (_cacheLock)
            {
                try
                {
                    if (!Update()) return false;
                    ElementsCache = SynchronizationDatabase.GetAllElementBelowCached(RootNode.LocalPath,
                                                                                 !cacheElements, getModifiedElementsOnly);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Collects the distinct QuickAction values that Unbinded requests record for localPath.
        /// Requests in any other state, or whose tree lacks the path, add nothing, so an empty set
        /// means no such action.
        /// </summary>
        public HashSet<QuickTreeAction> EnumActions(IBardLocalPath localPath)
        {
            HashSet<QuickTreeAction> result = new HashSet<QuickTreeAction>();
            // Locks _requestsLock, so this excludes AddSynchronizationRequest and
            // RemoveSynchronizationRequest while iterating.
            lock (_requestsLock)
            {
                foreach (ISynchronizationRequest request in SynchronizationRequests)
                {
                    if (request.State == SynchronizationRequestState.Unbinded && request.ChangesTree.Find(localPath) != null)
                    {
                        result.Add(request.ChangesTree.Find(localPath).QuickAction);
                    }
                }
            }
            return result;
        }        
    }

    /// <summary>
    /// A decorator with no state of its own. Every change made through it lands on the wrapped root
    /// and is visible through both. UnderlyingRoot gives code access to the concrete ObservedRoot.
    /// </summary>
    internal class ObservedRootProcessed : IObservedRoot
    {
        private readonly ObservedRoot _decoratedRoot;

        public ObservedRoot UnderlyingRoot
        {
            get
            {
                return _decoratedRoot;
            }
        }

        public ObservedRootProcessed(ObservedRoot observedRoot)
        {
            _decoratedRoot = observedRoot;
        }

        public IBardLocalPath LocalPath
        {
            get
            {
                return _decoratedRoot.LocalPath;
            }
            set
            {
                _decoratedRoot.LocalPath = value;
            }
        }
        

        public ISynchronizationRoot RootNode
        {
            get
            {
                return _decoratedRoot.RootNode;
            }
        }
        

        public IFileFilter FileFilter
        {
            get
            {
                return _decoratedRoot.FileFilter;
            }
        }
        
        public IElementsCache ElementsCache
        {
            get
            {
                return _decoratedRoot.ElementsCache;
            }
        }

        public bool AcceptedByWatcher
        {
            get
            {
                return _decoratedRoot.AcceptedByWatcher;
            }
            set
            {
                _decoratedRoot.AcceptedByWatcher = value;
            }
        }

        public IQuickFSTree GlobalChangesTree
        {
            get
            {
                return _decoratedRoot.GlobalChangesTree;
            }
        }
        

        public object SynchronizationRequestLock
        {
            get
            {
                return _decoratedRoot.SynchronizationRequestLock;
            }
        }
        

        public SynchronizationType SynchronizationType
        {
            get
            {
                return _decoratedRoot.SynchronizationType;
            }
        }

        public void AddSynchronizationRequest(ISynchronizationRequest request)
        {
            _decoratedRoot.AddSynchronizationRequest(request);
        }

        public void RemoveSynchronizationRequest(ISynchronizationRequest request)
        {
            _decoratedRoot.RemoveSynchronizationRequest(request);
        }

        public bool Update()
        {
            return _decoratedRoot.Update();
        }

        /// <summary>
        /// Unlike ObservedRoot.UpdateWithCache, cacheElements has no default here, so every caller
        /// must pass it.
        /// </summary>
        public bool UpdateWithCache(bool cacheElements, bool getModifiedElementsOnly = false)
        {
            return _decoratedRoot.UpdateWithCache(cacheElements, getModifiedElementsOnly);
        }

        public HashSet<QuickTreeAction> EnumActions(IBardLocalPath localPath)
        {
            return _decoratedRoot.EnumActions(localPath);
        }
    }
}
