/*
 * Holds the state of one observed synchronization root. That state is its path, the root node and
 * filter loaded from the synchronization database, an optional elements cache, a global changes
 * tree and a list of pending synchronization requests. A new request is sifted against the global
 * tree and then against each pending request's tree. It is stored only if its tree still has an
 * entry and no pending request is redundant to it; otherwise it is disposed. Update reloads the
 * root node and filter. UpdateWithCache calls Update and then loads the cache. Requests and the
 * cache use separate locks.
 */
using System;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;

using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.ServiceModels;
using NLog;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.SynchronizationRequests;
using UsnJorunalReader.Exceptions;
using Unity;

namespace Synchronization.ObserversCommon.Models
{
    public class ObservedRoot : global::Synchronization.ObserversCommon.Interfaces.IObservedRoot
    {
        public IBardLocalPath LocalPath { get; set; }
        public ISynchronizationRoot RootNode { get; private set; }
        public IFileFilter FileFilter { get; private set; }
        public IElementsCache ElementsCache { get; private set; }
        public bool AcceptedByWatcher { get; set; }

        public SynchronizationType SynchronizationType { get; }

        public object SynchronizationRequestLock { get; } = new object();
        /// <summary>
        /// The lock only guards reading the reference, and the live list itself is returned. Anyone
        /// enumerating it must hold SynchronizationRequestLock to avoid racing Add or Remove.
        /// </summary>
        public ICollection<ISynchronizationRequest> SynchronizationRequests
        {
            get
            {
                lock (SynchronizationRequestLock)
                {
                    return _synchronizationRequests;
                }
            }
        }

        public void AddSynchronizationRequest(ISynchronizationRequest request)
        {
            lock (SynchronizationRequestLock)
            {
                // The global tree is sifted first, then each pending request's tree in list order.
                // The emptiness check below sees the tree after all of these calls.
                request.SiftRequest(GlobalChangesTree);
                _synchronizationRequests.ForEach(existingRequest =>
                {
                    request.SiftRequest(existingRequest.ChangesTree);
                });

                // Find returns null when no pending request reports itself redundant to the new
                // one.
                bool noRequestFound =
                    _synchronizationRequests.Find(req => req.IsRedundantTo(request)) == null;
                bool changesIssued = request.ChangesTree.HasAtLeast(1);

                // The request is either stored or disposed here, so callers hand over ownership
                // and must not reuse a rejected request.
                if (noRequestFound && changesIssued)
                {
                    _synchronizationRequests.Add(request);
                }
                else request.Dispose();
            }
        }

        public void RemoveSynchronizationRequest(ISynchronizationRequest request)
        {
            lock (SynchronizationRequestLock)
            {
                _synchronizationRequests.Remove(request);
            }
        }

        public IQuickFSTree GlobalChangesTree { get; } = new QuickFSTree();

        /// <summary>
        /// Excluded from serialization; the constructor rejects a null database.
        /// </summary>
        [NonSerialized]
        protected readonly ISynchronizationDatabase synchronizationDatabase;
        private readonly List<ISynchronizationRequest> _synchronizationRequests = new List<ISynchronizationRequest>();
        /// <summary>
        /// Serialises Update and UpdateWithCache. Monitor locks are re-entrant, so UpdateWithCache
        /// can call Update while already holding this lock.
        /// </summary>
        private readonly object _cacheLock = new object();
        private readonly IDbOptionsProvider _dbOptionsProvider;

        /// <summary>
        /// The Dependency attribute asks Unity for the named "NewEachTimeNoTransaction"
        /// registration of the options provider. Only the database argument is null-checked.
        /// </summary>
        internal ObservedRoot(ISynchronizationDatabase synchronizationDatabase,
            IBardLocalPath localPath,
            SynchronizationType synchronizationType,
            [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider)
        {
            _dbOptionsProvider = dbOptionsProvider;
            AcceptedByWatcher = false;
            this.synchronizationDatabase = synchronizationDatabase
                                           ?? throw new ArgumentNullException(nameof(synchronizationDatabase));

            LocalPath = localPath;
            SynchronizationType = synchronizationType;
        }

        /*--------------------------------------Public methods--------------------------------------*/
        public bool Update()
        {
            lock (_cacheLock)
            {
                try
                {
                    IDbAccessOptions options = _dbOptionsProvider.CreateOptions();

                    // A parent root node containing LocalPath takes precedence. If there is none,
                    // the root node registered at LocalPath itself is used. If neither exists,
                    // RootNode stays null and the method returns false.
                    RootNode = synchronizationDatabase.FindParentRootNode(LocalPath, options);
                    if (RootNode == null)
                    {
                        RootNode = synchronizationDatabase.GetRootNode(LocalPath, options);
                        if (RootNode == null)
                        {
                            return false;
                        }
                    }

                    // If GetFilter throws, RootNode has already been replaced while FileFilter
                    // keeps its previous value.
                    FileFilter = synchronizationDatabase.GetFilter(RootNode.FilterID);
                    return true;
                }
                catch (ElementNotFoundException)
                {
                    // Every exception ends in false, so callers cannot tell a missing element from
                    // any other failure.
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool UpdateWithCache(bool cacheElements = true, bool getModifiedElementsOnly = false)
        {
            lock (_cacheLock)
            {
                try
                {
                    // These options serve only the cache query; Update creates its own.
                    IDbAccessOptions options = _dbOptionsProvider.CreateOptions();

                    if (!Update())
                        return false;
                    // The second argument is the inverse of cacheElements, so cacheElements=false
                    // passes true. The cache is rooted at the root node's path, which can be a
                    // parent of LocalPath.
                    ElementsCache = synchronizationDatabase.GetAllElementBelowCached(RootNode.LocalPath, !cacheElements, getModifiedElementsOnly, options);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
