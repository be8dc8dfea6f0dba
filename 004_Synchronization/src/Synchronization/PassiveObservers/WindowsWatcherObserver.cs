/*
 * Watches roots on FAT or FAT32 volumes with FileSystemWatcher and turns the collected events into
 * synchronization requests when EnqueueRequests is called. Each watcher covers one range: an added
 * root reuses a watcher whose range contains it, widens one whose range it contains, or gets a new
 * watcher. Watcher events and errors only record paths into per-watcher trees and an error queue
 * under _queuesLock. EnqueueRequests swaps those buffers out, schedules active searches for
 * accepted roots and for roots under failed watchers, and hands each non-empty change tree to
 * every root inside that watcher's range.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.Observers;
using System;
using System.Collections.Generic;
using System.IO;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.ServiceModels.FileBackup;
using Synchronization.ObserversCommon.SynchronizationRequests;
using GarraNia.Paths;
using UsnJorunalReader.Exceptions;
using FileAttributes = System.IO.FileAttributes;
using Helpers;
using CoreStructure.MultiBackupTask.State;
using Synchronization.ObserversCommon.Models;

namespace Synchronization.PassiveObservers
{
    internal class WindowsWatcherObserver : PassiveFSObserver
    {
        /// <summary>
        /// Compared verbatim with DriveInfo.DriveFormat in IsVolumeFAT.
        /// </summary>
        public const string FATDriveFormat = "FAT";
        public const string FAT32DriveFormat = "FAT32";
        private readonly SynchronizationObjectFactory _globalFactory;
        private readonly ILoggedUserContext _loggedUserContext;
        /// <summary>
        /// Keyed by the FileSystemWatcher typed as object, matching the sender argument of its
        /// events, and mapped to the range it watches.
        /// </summary>
        private readonly Dictionary<object, IBardLocalPath> _watchers = new Dictionary<object, IBardLocalPath>();
        private readonly object _watchersLock = new object();
        /// <summary>
        /// Per-watcher change trees filled by the event handlers and replaced as a whole in
        /// EnqueueRequests.
        /// </summary>
        private Dictionary<object, QuickFSTree> _queuedChanges = new Dictionary<object, QuickFSTree>();
        /// <summary>
        /// Senders of Error events waiting for EnqueueRequests; the same watcher can appear more
        /// than once.
        /// </summary>
        private Queue<object> _queuedErrors = new Queue<object>();
        /// <summary>
        /// Guards both queues; where the locks are nested, it is taken after _watchersLock.
        /// </summary>
        private readonly object _queuesLock = new object();

        public WindowsWatcherObserver(ISynchronizationDatabase localDatabase,
                                                    ObserverHelper observerHelper,
                                                    SynchronizationObjectFactory globalFactory,
                                                    ILoggedUserContext userContext)
                                                    : base(localDatabase, observerHelper, userContext)
        {
            _globalFactory = globalFactory ?? throw new ArgumentNullException(nameof(globalFactory));
            _loggedUserContext = userContext;
        }

        private void AddNewWatcher(IBardLocalPath localPath)
        {
            // A directory root is watched directly and a file root through its parent directory,
            // but the range recorded in _watchers is the root path itself.
            IBardLocalPath parent = Directory.Exists(localPath.FullPath) ? localPath : localPath.GetParent();
            var watcher = new FileSystemWatcher(parent.FullPath);
            // Both maps are filled before events are enabled, so handlers find a tree for the
            // sender from the first event.
            lock (_watchersLock)
            {
                lock (_queuesLock)
                {
                    _queuedChanges.Add(watcher, new QuickFSTree());
                    _watchers.Add(watcher, localPath);
                }
            }
            watcher.InternalBufferSize = 8096;
            // Subdirectories are included so that a directory range covers its whole subtree.
            watcher.IncludeSubdirectories = true;
            watcher.NotifyFilter = NotifyFilters.CreationTime
                                                    | NotifyFilters.DirectoryName
                                                    | NotifyFilters.FileName
                                                    | NotifyFilters.LastWrite
                                                    | NotifyFilters.Size;
            // An error only records which watcher failed; EnqueueRequests turns it into active
            // searches for the roots under that watcher's range.
            watcher.Error += (sender, args) =>
                {
                    lock (_queuesLock)
                    {
                        _queuedErrors.Enqueue(sender);
                    }
                };
            // Changed, Created and Renamed all record UpdateFile for the event's full path, which
            // for Renamed is the new name.
            watcher.Changed += (sender, args) =>
                {
                    lock (_queuesLock)
                    {
                        // The watcher may have been removed by OnElementRemoved while an event
                        // was still being handled; such an event is dropped.
                        if (_queuedChanges.TryGetValue(sender, out var tree))
                            tree.AddRootedPath(IBardLocalPath.Wrap(args.FullPath, _loggedUserContext.GetLogger()),
                                                                        QuickTreeAction.UpdateFile);
                    }
                };
            watcher.Created += (sender, args) =>
                {
                    lock (_queuesLock)
                    {
                        if (_queuedChanges.TryGetValue(sender, out var tree))
                            tree.AddRootedPath(IBardLocalPath.Wrap(args.FullPath, _loggedUserContext.GetLogger()),
                                                                        QuickTreeAction.UpdateFile);
                    }
                };
            watcher.Renamed += (sender, args) =>
                {
                    lock (_queuesLock)
                    {
                        if (_queuedChanges.TryGetValue(sender, out var tree))
                            tree.AddRootedPath(IBardLocalPath.Wrap(args.FullPath, _loggedUserContext.GetLogger()),
                                                                        QuickTreeAction.UpdateFile);
                    }
                };
            watcher.EnableRaisingEvents = true;
        }

        private void ExtendWatcher(IBardLocalPath currentPath, IBardLocalPath newRange)
        {
            var affectedRequests = new List<ObservedRoot>();
            lock (observedPathsLock)
            {
                foreach (var observedRoot in ObservedPaths.Values)
                {
                    // Roots at or below the current range are reported as failed before the
                    // watcher moves, then re-requested for observing and active search afterwards.
                    if (currentPath.IsAncestorOf(observedRoot.LocalPath) || currentPath == observedRoot.LocalPath)
                        affectedRequests.Add(observedRoot);
                }
            }
            OnTaskObservingFailed(affectedRequests);
            FileSystemWatcher strategy = default;
            lock (_watchersLock)
            {
                // Finds the watcher whose range equals currentPath and points its map entry at the
                // new range before the path changes.
                foreach (var watcher in _watchers.Keys)
                {
                    if (_watchers[watcher] == currentPath) strategy = (FileSystemWatcher)watcher;
                }
                _watchers[strategy] = newRange;
            }
            // Events are disabled while Path changes and are re-enabled on the new, wider
            // directory.
            strategy.EnableRaisingEvents = false;
            strategy.Path = newRange.FullPath;
            strategy.EnableRaisingEvents = true;
            OnTaskObservingRequest(affectedRequests);
            OnActiveSearchRequest(affectedRequests);
        }

        protected override void OnElementRemoved(IBardLocalPath localPathToElement)
        {
            lock (_watchersLock)
            {
                lock (_queuesLock)
                {
                    // Takes the first watcher whose range equals or contains the removed path;
                    // when there is none, nothing changes.
                    object associatedWatcher = null;
                    IBardLocalPath watcherRange = null;
                    foreach (var watcher in _watchers.Keys)
                    {
                        if (_watchers[watcher].Equals(localPathToElement)
                                || _watchers[watcher].IsAncestorOf(localPathToElement))
                        {
                            associatedWatcher = watcher;
                            watcherRange = _watchers[associatedWatcher];
                            break;
                        }
                    }
                    if (associatedWatcher == null) return;
                    // The watcher is kept while any observed root is still at or under its range;
                    // otherwise it is disabled and removed from both maps, after which its
                    // remaining events find no tree.
                    lock (observedPathsLock)
                    {
                        foreach (var observedRoot in ObservedPaths.Values)
                        {
                            if (observedRoot.LocalPath.Equals(watcherRange)
                                || watcherRange.IsAncestorOf(observedRoot.LocalPath))
                            {
                                // Found another element using the same range
                                return;
                            }
                        }
                    }
                    var strategy = (FileSystemWatcher)associatedWatcher;
                    strategy.EnableRaisingEvents = false;
                    _watchers.Remove(associatedWatcher);
                    _queuedChanges.Remove(associatedWatcher);
                }
            }
        }

        protected override ActionChainPolicy OnElementAdded(IBardLocalPath localPathToElement, bool userNewRoot)
        {
            ObservedRoot observedRoot;
            lock (observedPathsLock)
            {
                // The indexer throws KeyNotFoundException if the element is not in ObservedPaths.
                observedRoot = ObservedPaths[localPathToElement];
            }
            // An active search is requested for the new root before any watcher is set up.
            OnActiveSearchRequest(observedRoot);
            IBardLocalPath parentRange = null;
            lock (_watchersLock)
            {
                // Looks for an overlapping range that is equal to, contains, or lies inside the
                // new path; if several match, the last one enumerated is used.
                foreach (var watcherRange in _watchers.Values)
                {
                    if (watcherRange == localPathToElement
                        || watcherRange.IsAncestorOf(localPathToElement)
                        || localPathToElement.IsAncestorOf(watcherRange))
                    {
                        parentRange = watcherRange;
                    }
                }
            }
            // With no overlap a new watcher is created; a range inside the new path is widened
            // through ExtendWatcher, and an equal or containing range is reused as it is. For
            // example, a range of C:\a\b and a new root C:\a move that watcher to C:\a.
            if (parentRange == null)
            {
                AddNewWatcher(localPathToElement);
            }
            else if (!(parentRange.IsAncestorOf(localPathToElement) || parentRange == localPathToElement))
            {
                ExtendWatcher(parentRange, localPathToElement);
            }
            // EnqueueRequests considers only roots marked as accepted.
            observedRoot.AcceptedByWatcher = true;
            return ActionChainPolicy.FinishAction;
        }

        public static bool IsVolumeFAT(string slashedRoot)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (var drive in allDrives)
            {
                // Matches the root directory name, which includes the trailing separator such as
                // E:\; a drive in another format, or no matching drive, yields false.
                if (drive.RootDirectory.Name == slashedRoot)
                {
                    if (drive.DriveFormat == FAT32DriveFormat || drive.DriveFormat == FATDriveFormat)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        protected override bool CanObserve(ObservedRoot observedRoot)
        {
            // Path.GetPathRoot supplies the slashed form of the root that IsVolumeFAT compares
            // against.
            return IsVolumeFAT(Path.GetPathRoot(observedRoot.LocalPath.FullPath));
        }

        public override void EnqueueRequests(
            IBardLocalPath localPath1,
            SyncNowMode mode,
            IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null
            )
        {
            ObserverHelper.HandleSynchronizationErrors(() =>
            {
                // Every accepted root whose Update succeeds gets an active search on each call,
                // before any queued events are looked at.
                lock (observedPathsLock)
                {
                    foreach (var root in ObservedPaths.Values)
                    {
                        if (!root.Update() || !root.AcceptedByWatcher) continue;
                        OnActiveSearchRequest(root);
                    }
                }
                Queue<object> errors;
                Dictionary<object, QuickFSTree> changes;
                lock (_queuesLock)
                {
                    // Swaps both buffers for fresh ones and reseeds an empty tree for each watcher
                    // so the handlers keep finding a tree. The swapped-out data is then processed
                    // outside _queuesLock, so event handlers are not held up.
                    errors = _queuedErrors;
                    _queuedErrors = new Queue<object>();
                    changes = _queuedChanges;
                    _queuedChanges = new Dictionary<object, QuickFSTree>();
                    foreach (var watcher in changes.Keys)
                    {
                        _queuedChanges.Add(watcher, new QuickFSTree());
                    }
                }
                var failedRoots = new List<ObservedRoot>();
                foreach (object error in errors)
                {
                    IBardLocalPath path;
                    lock (_watchersLock)
                    {
                        // An error from a watcher that has since been removed is skipped.
                        if (!_watchers.TryGetValue(error, out path)) continue;
                    }
                    lock (observedPathsLock)
                    {
                        foreach (var root in ObservedPaths.Values)
                        {
                            if (!root.Update() || !root.AcceptedByWatcher) continue;
                            // Accepted roots at or below the failed watcher's range get another
                            // active search.
                            if (root.LocalPath == path || path.IsAncestorOf(root.LocalPath))
                            {
                                failedRoots.Add(root);
                            }
                        }
                    }
                }
                OnActiveSearchRequest(failedRoots);
                foreach (object watcher in changes.Keys)
                {
                    IBardLocalPath watcherLocation;
                    lock (_watchersLock)
                    {
                        if (!_watchers.TryGetValue(watcher, out watcherLocation)) continue;
                    }
                    QuickFSTree changesTree = changes[watcher];
                    // An empty tree produces no request.
                    if (!changesTree.HasAtLeast(1)) continue;
                    lock (observedPathsLock)
                    {
                        foreach (var root in ObservedPaths.Values)
                        {
                            if (!root.Update() || !root.AcceptedByWatcher) continue;
                            if (root.LocalPath == watcherLocation || watcherLocation.IsAncestorOf(root.LocalPath))
                            {
                                // The same tree object goes to every accepted root under the
                                // watcher's range, and each request gets its own timestamp.
                                root.AddSynchronizationRequest(_globalFactory.CreateChangesTreeRequest(root.LocalPath, changesTree,
                                                                                                                                        DateTime.Now));
                            }
                        }
                    }
                }
            });
        }
    }
}
