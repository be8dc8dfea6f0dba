/*
 * Watches observed roots through the volume's USN change journal, keeping one UsnJournalReader per
 * drive root. When a root is added, the drive's reader is created if needed, the journal is
 * queried and the root is marked accepted. Roots without stored tracking data are routed to an
 * active search and get a baseline journal position recorded. EnqueueRequests then reads journal
 * changes for an accepted root through USNObserverHelper. Journal errors mark the affected roots
 * as failed instead of aborting, and each failed root falls back to an active search followed by a
 * refresh of its saved journal position.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using Synchronization.PassiveObservers.UsnReader;
using Synchronization.PassiveObservers.UsnReader.Models;
using Synchronization.SynchronizationErrors;
using System;
using System.Collections.Generic;
using System.IO;

namespace Synchronization.PassiveObservers
{
    internal class USNObserver : PassiveFSObserver
    {
        /// <summary>
        /// Maximum size passed to CreateJournal, together with the allocation delta below, when an
        /// inactive journal is recreated.
        /// </summary>
        private const int USNJournalSizeInMegabytes = 100;

        private const int
        USNJournalAllocationDeltaInMegabytes =
        1;

        private readonly USNObserverHelper _observerHelper;
        private readonly IFileSystemInfoCache _fileSystemInfoCache;

        /// <summary>
        /// Keyed by drive root exactly as Path.GetPathRoot returns it, for example C:\ for any path
        /// on that drive. Entries are only added in this class, so one reader serves every root on
        /// a drive.
        /// </summary>
        private readonly Dictionary<string, UsnJournalReader> _usnReaders =
        new Dictionary<string, UsnJournalReader>();

        /// <summary>
        /// taskManager is only checked for null and is not stored.
        /// </summary>
        public USNObserver
        (
                ISynchronizationDatabase synchronizationDatabase,
                ObserverHelper commonObserver,
                ITransferTasksManager taskManager,
                SynchronizationObjectFactory factory,
                Helpers.ILoggedUserContext loggedUserContext,
                IFileSystemInfoCache fileSystemInfoCache
        )
        : base(synchronizationDatabase, commonObserver, loggedUserContext)
        {
            _fileSystemInfoCache = fileSystemInfoCache;
            if (taskManager == null)
            {
                throw new ArgumentNullException("taskManager");
            }

            _observerHelper = new USNObserverHelper
            (
                synchronizationDatabase,
                factory,
                loggedUserContext,
                loggedUserContext.GetLogger()
            );
        }

        //used to receive the notification that an observed directory has been added
        protected override ActionChainPolicy OnElementAdded
        (
                IBardLocalPath localPathToElement,
                bool userNewRoot
        )
        {
            // When Update returns false, the chain ends without creating a reader or marking the
            // root accepted.
            ObservedRoot boundedPath = ObservedPaths[localPathToElement];
            if (!boundedPath.Update())
            {
                return ActionChainPolicy.FinishAction;
            }

            string
            rootPath = Path.GetPathRoot(localPathToElement.FullPath);
            UsnJournalReader driveReader = null;
            // A reader is created once per drive. If construction fails, the root is reported as
            // failed to observe and no entry is added, so the next root added on that drive tries
            // again.
            if (!_usnReaders.ContainsKey(rootPath))
            {
                try
                {
                    driveReader = new UsnJournalReader
                    (
                            USNObserverHelper.GetUnslashedRoot(rootPath)
                    );
                }
                catch (UsnJournalReaderException)
                {
                    OnTaskObservingFailed(boundedPath);
                    return ActionChainPolicy.FinishAction;
                }

                _usnReaders.Add(rootPath, driveReader);
            }

            // The request starts in attemptRequests. It ends up in failedEntries either when no
            // tracking data exists for its target remote path or when a journal error marks every
            // attempted request failed.
            var request = new RootAddedUSN(boundedPath, _observerHelper);
            var failedEntries = new HashSet<RootAddedUSN>();
            var attemptRequests = new HashSet<RootAddedUSN>
            {
                    request
            };
            // The outer handler logs unexpected errors and, in its finally block, passes failed
            // requests to HandleFailedPaths. There RootAddedUSN inserts a fresh tracking record at
            // the journal's current position. RootFileNameChangedException is still rethrown after
            // that.
            HandleUsnSynchronizationErrors
            (
                    delegate
                    {
                    HandleUsnErrors
                    (
                        delegate
                        {
                            // Reads the reader from the dictionary because driveReader stays null
                            // when the drive already had one.
                            driveReader = _usnReaders[rootPath];
                            driveReader.QueryJournal();
                            if (_observerHelper.GetTrackingData
                                (
                                    boundedPath
                                            .RootNode
                                            .TargetRemotePath
                                ) == null
                            )
                            {
                                failedEntries.Add(request);
                            }
                        },
                        attemptRequests,
                        failedEntries,
                        driveReader
                    );
                    },
                    failedEntries
            );
            // Reached only when no exception escapes the handlers. EnqueueRequests ignores roots
            // that are not yet accepted.
            boundedPath.AcceptedByWatcher = true;
            return ActionChainPolicy.FinishAction;
        }

        protected override void OnElementRemoved(IBardLocalPath localPathToElement)
        {
        }

        /// <summary>
        /// Any failure is discarded here. The caller marks the affected requests failed anyway, so
        /// a journal that still cannot be created only leads to an active search.
        /// </summary>
        private void TryCreateJournal(UsnJournalReader reader)
        {
            try
            {
                reader.CreateJournal
                (
                        USNJournalSizeInMegabytes,
                        USNJournalAllocationDeltaInMegabytes
                );
            }
            catch (UsnJournalReaderException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each failed root first gets an active search request, then its journal position is
        /// refreshed from the drive reader, so later reads start from the journal's current next
        /// USN. A root whose drive has no reader gets only the search. Any exception while
        /// refreshing reports the root as failed to observe.
        /// </summary>
        private void HandleFailedPaths<T>
        (
                IEnumerable<T> failedPaths
        )
        where T : RootProcessedUSN
        {
            foreach (T currentFailedPath in failedPaths)
            {
                OnActiveSearchRequest(currentFailedPath);
                try
                {
                    string rootPath = Path.GetPathRoot
                    (
                            currentFailedPath.LocalPath.FullPath
                    );

                    if (_usnReaders.ContainsKey(rootPath))
                    {
                        UsnJournalData queryResult = _usnReaders[rootPath]
                                                     .QueryJournal();
                        currentFailedPath.OnJournalChangesProtected
                            (
                                queryResult.NextUsn,
                                queryResult.UsnJournalID
                            );
                    }
                }
                catch (Exception)
                {
                    OnTaskObservingFailed(currentFailedPath.UnderlyingRoot);
                }
            }
        }

        /// <summary>
        /// Runs the passage and turns journal failures into failed entries. On
        /// JournalNotActiveException it first tries to recreate the journal. On
        /// UsnJournalReaderException it only marks. Any other exception is marked and then rethrown
        /// to the outer handler. Marking adds every affected path, not only the one that failed.
        /// </summary>
        private void HandleUsnErrors<T>
        (
                Action usnCodePassage,
                IEnumerable<T> affectedObservedPaths,
                ICollection<T> failedPaths,
                UsnJournalReader reader
        )
        where T : RootProcessedUSN
        {
            try
            {
                usnCodePassage();
            }
            catch (JournalNotActiveException)
            {
                // trying to recreate the journal, to avoid the error the next time
                TryCreateJournal(reader);

                MarkEverythingFailed(affectedObservedPaths, failedPaths);
            }
            catch (UsnJournalReaderException)
            {
                MarkEverythingFailed(affectedObservedPaths, failedPaths);
            }
            catch (Exception)
            {
                MarkEverythingFailed(affectedObservedPaths, failedPaths);
                throw;
            }
        }

        private void MarkEverythingFailed<T>
        (
                IEnumerable<T> affectedObservedPaths,
                ICollection<T> failedPaths
        )
        where T : RootProcessedUSN
        {
            foreach (T observedPath in affectedObservedPaths)
            {
                failedPaths.Add(observedPath);
            }
        }

        /// <summary>
        /// Logs and discards every exception except RootFileNameChangedException. The finally block
        /// makes sure failed entries are handled even when that exception propagates.
        /// </summary>
        private void HandleUsnSynchronizationErrors<T>
        (
                Action synchronizationCode,
                ICollection<T> failedEntries
        )
        where T : RootProcessedUSN
        {
            try
            {
                try
                {
                    synchronizationCode();
                }
                catch (RootFileNameChangedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    userContext.GetLogger().Error(ex);
                }
            }
            finally
            {
                HandleFailedPaths(failedEntries);
            }
        }

        public override void EnqueueRequests
        (
                IBardLocalPath localPath,
                SyncNowMode mode,
                IFileBackupStateMonitor monitor,
                PathExistenceCheckCache pathExistenceCheckCache = null
        )
        {
            // Paths that are not observed are ignored.
            if (!ObservedPaths.Keys.Contains(localPath))
                return;

            var failedRoots = new HashSet<RootProcessedUSN>();
            HandleUsnSynchronizationErrors
            (
                    delegate
                    {
                        // Requests are grouped by drive root so that each drive's reader is
                        // queried once for all of its requests. Only one root is added here, so at
                        // most one group exists.
                        var readingOrders =
                            new Dictionary<string,
                                List<RootProcessedUSN>>();
                        var addToReadingOrders = new Action
                        <
                                RootProcessedUSN
                        >(
                            delegate(RootProcessedUSN callEntry)
                            {
                                string rootPath = Path.GetPathRoot
                                (
                                    callEntry.LocalPath.FullPath
                                );

                                if (!readingOrders.ContainsKey(rootPath))
                                    readingOrders.Add
                                    (
                                        rootPath,
                                        new List<RootProcessedUSN>()
                                    );

                                readingOrders[rootPath].Add(callEntry);
                            }
                        );

                        // The lookup, the acceptance check and the tracking data read run under
                        // observedPathsLock. Journal reading happens after the lock is released.
                        lock (observedPathsLock)
                        {
                            ObservedRoot observedRoot =
                                ObservedPaths[localPath];

                            if (!observedRoot.AcceptedByWatcher)
                            {
                                // This return leaves only the delegate. The finally block in
                                // HandleUsnSynchronizationErrors still runs, with no failed roots.
                                return;
                            }

                            var request = new RootProcessedUSN
                            (
                                    observedRoot,
                                    _observerHelper
                            );
                            USNJournalTrackingData trackingData =
                                _observerHelper.GetTrackingData
                                (
                                    observedRoot.RootNode.TargetRemotePath
                                );

                            // Without tracking data there is no journal position to read from, so
                            // the root goes straight to the failed set.
                            if (trackingData == null)
                            {
                                failedRoots.Add(request);
                            }
                            else
                            {
                                request.JournalTrackingData = trackingData;
                                addToReadingOrders(request);
                            }
                        }

                        foreach (string rootPath in readingOrders.Keys)
                        {
                            if (!_usnReaders.ContainsKey(rootPath))
                            {
                                // A drive with no reader throws, and the outer handler logs the
                                // exception. The requests of that drive are then neither read nor
                                // marked failed.
                                throw new Exception
                                (
                                    "No USNReader for root path: " +
                                    rootPath
                                );
                            }

                            UsnJournalReader journalReader =
                                _usnReaders[rootPath];
                            ICollection<RootProcessedUSN> processedRoots =
                                readingOrders[rootPath];
                            HandleUsnErrors
                            (
                                    delegate
                                    {
                                    // Querying first makes a missing or inactive journal surface
                                    // as an exception handled by HandleUsnErrors. PefromUsnReading
                                    // also receives failedRoots, so any roots it places there go
                                    // through HandleFailedPaths afterwards.
                                    journalReader.QueryJournal();
                                    _observerHelper
                                    .PefromUsnReading
                                    <
                                        RootProcessedUSN
                                    >
                                    (
                                        journalReader,
                                        processedRoots,
                                        failedRoots
                                    );
                                    },
                                    processedRoots,
                                    failedRoots,
                                    journalReader
                            );
                        }
                    },
                    failedRoots
            );
        }

        protected override bool CanObserve(ObservedRoot observedRoot)
        {
            // Paths are looked up here in the same form OnElementAdded stores them, as
            // Path.GetPathRoot returns them.
            if
            (
                    _usnReaders.ContainsKey
                    (
                        Path.GetPathRoot
                        (
                                observedRoot.LocalPath.FullPath
                        )
                    )
            )
                return true;

            // Otherwise a mounted path qualifies when the file-system info cache reports VSS
            // support for it.
            if
            (
                    observedRoot.LocalPath is MountedLocalPath
                    mountedLocalPath &&
                    _fileSystemInfoCache.IsVssSupported(mountedLocalPath)
            )
                return true;

            return false;
        }
    }
}
