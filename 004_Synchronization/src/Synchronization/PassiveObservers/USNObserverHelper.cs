/*
 * Reads the USN change journal for a set of synchronization roots and turns its records into
 * change trees and synchronization requests. It also keeps each root's journal cursor in a locked
 * in-memory cache that mirrors the database. The cache is filled once from the database at
 * construction, and InsertTrackingData and UpdateTrackingData write through to the database under
 * its write lock. PefromUsnReading drops roots whose saved cursor or journal id no longer matches
 * the journal, then reads the records between the earliest remaining cursor and the journal's end
 * as seen at the start. It advances the cursors only when no records were purged during the read;
 * otherwise the roots move to the failed collection and the requests it built are disposed.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.ServiceModels.FileBackup;
using Helpers;
using GarraNia.Paths;
using Synchronization.ObserversCommon;
using Synchronization.PassiveObservers.UsnReader;
using Synchronization.PassiveObservers.UsnReader.Models;
using Synchronization.SynchronizationErrors;
using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.SynchronizationRequests;

namespace Synchronization.PassiveObservers
{
    /// <summary>
	/// Provides methods that centralize common tasks for both NTFSObserver and NTFSObserverInspector
	/// </summary>
    internal class USNObserverHelper
    {
        /// <summary>
        /// Flag set handed to UsnFilter as the reasons of interest; the read callback in
        /// PefromUsnReading classifies records by these same flags.
        /// </summary>
        private const UsnReader.UsnReason UsnInterestingReasons = UsnReader.UsnReason.UsnReasonClose | UsnReader.UsnReason.UsnReasonDataExtend
                                                                | UsnReader.UsnReason.UsnReasonDataOverwrite
                                                                | UsnReader.UsnReason.UsnReasonDataTruncation
                                                                | UsnReader.UsnReason.UsnReasonFileCreate
                                                                | UsnReader.UsnReason.UsnReasonFileDelete
                                                                | UsnReader.UsnReason.UsnReasonRenameNewName
                                                                | UsnReader.UsnReason.UsnReasonRenameOldName;
        /// <summary>
		/// Dictionary of merged information between Database and this Observer,
		/// without the tracking Ids, which were passed as parameters to the Observer
		/// </summary>
		private readonly Dictionary<IBardVisualRemotePath, USNJournalTrackingData> _usnDataForRoots =
            new Dictionary<IBardVisualRemotePath, USNJournalTrackingData>();

		/// <summary>
		/// Guards _usnDataForRoots and is taken before the database write lock in
		/// InsertTrackingData and UpdateTrackingData, so the cache and the database are changed
		/// under one lock.
		/// </summary>
		private readonly object _databaseCacheLock = new object();

        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly SynchronizationObjectFactory _globalFactory;
        private readonly ILoggedUserContext _loggedUserContext;
        protected readonly ILogger _logger;
        //##################################################################################################

        public USNObserverHelper(ISynchronizationDatabase synchronizationDatabase,
                                        SynchronizationObjectFactory factory,
                                        ILoggedUserContext userContext,
                                        ILogger logger)
        {
            // Only the database is checked for null; factory, user context and logger are stored
            // as given, although PefromUsnReading dereferences all three.
            _synchronizationDatabase = synchronizationDatabase ??
                                        throw new ArgumentNullException(nameof(synchronizationDatabase));
            _globalFactory = factory;
            _loggedUserContext = userContext;
            _logger = logger;
            // Loads the cache here so that lookups made right after construction already see every
            // root stored in the database.
            Initialize();
        }

        private void Initialize()
        {
            // Copies all stored tracking data into the cache keyed by root, without taking the
            // lock because it only runs from the constructor; Dictionary.Add throws
            // ArgumentException if two stored entries share a root.
            ICollection<USNJournalTrackingData> usnTrackingData = _synchronizationDatabase.GetAllUSNTrackingData();
            foreach (var trackingData in usnTrackingData)
            {
                _usnDataForRoots.Add(trackingData.SynchronizationRoot, trackingData);
            }
        }

        /// <summary>
        /// Returns the drive part of a path without separators: for C:\data\file.txt, GetPathRoot
        /// gives C:\ and trimming the separator leaves C:.
        /// </summary>
        public static string GetUnslashedRoot(string localPath)
        {
            return Path.GetPathRoot(localPath).Trim(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Drops the first two characters, the drive letter and colon of a path like C:\data\a.txt,
        /// giving \data\a.txt; Substring throws for a string shorter than two characters.
        /// </summary>
        public static string GetUrootedPath(string localPath)
        {
            return localPath.Substring(2);
        }

        /// <summary>
        /// Serves from the cache only and returns null for a root that was never loaded or
        /// inserted.
        /// </summary>
        public USNJournalTrackingData GetTrackingData(IBardVisualRemotePath root)
        {
            lock (_databaseCacheLock)
            {
                return _usnDataForRoots.TryGetValue(root, out USNJournalTrackingData value) ? value : null;
            }
        }

        /// <summary>
        /// Adds a new root to both the cache and the database; for a known root it delegates to
        /// UpdateTrackingData, which takes the same lock again, and Monitor allows this on the same
        /// thread.
        /// </summary>
        public void InsertTrackingData(USNJournalTrackingData trackingData)
        {
            lock (_databaseCacheLock)
            {
                if (!_usnDataForRoots.ContainsKey(trackingData.SynchronizationRoot))
                {
                    _usnDataForRoots.Add(trackingData.SynchronizationRoot, trackingData);
                    // First time visiting the root
                    using (IDatabaseLock dbLock = _synchronizationDatabase.GetDatabaseWriteLock(true))
                    {
                        _synchronizationDatabase.AddUSNTrackingData(trackingData, dbLock);
                    }
                }
                else UpdateTrackingData(trackingData);
            }
        }

        /// <summary>
        /// Sets the cache entry through the indexer, so it also creates one for an unknown root,
        /// then writes the same object to the database while still holding the cache lock.
        /// </summary>
        public void UpdateTrackingData(USNJournalTrackingData trackingData)
        {
            lock (_databaseCacheLock)
            {
                _usnDataForRoots[trackingData.SynchronizationRoot] = trackingData;
                using (IDatabaseLock dbLock = _synchronizationDatabase.GetDatabaseWriteLock(true))
                {
                    _synchronizationDatabase.UpdateUSNTrackingData(trackingData, dbLock);
                }
            }
        }

        /// <summary>
        /// True only when every bit of the given flag value is present in reason: for a single flag
        /// this is a plain bit test, and for a combined value A|B a record that carries only A
        /// yields false.
        /// </summary>
        internal static bool ContainsReason(uint reason, UsnReader.UsnReason interesingReason)
        {
            return (reason & (uint)interesingReason) == (uint)interesingReason;
        }

        /// <summary>
        /// processedRoots is both input and output: on a normal return it holds only roots whose
        /// cursors were advanced, and every root that could not be served is appended to
        /// failedRoots. Cursors move to the journal's NextUsn as read at the start, so records
        /// written after that point stay beyond the new cursor for the next call.
        /// </summary>
        internal void PefromUsnReading<T>(UsnJournalReader journalReader, ICollection<T> processedRoots, ICollection<T> failedRoots)
            where T : RootProcessedUSN
        {
            UsnJournalData journalData = journalReader.QueryJournal();
            var createdRequests = new HashSet<ISynchronizationRequest>();
            var finalProcessingRoots = new Dictionary<IBardLocalPath, T>();
            Dictionary<string, UsnFilter.InvestigationMode> paths = new Dictionary<string, UsnFilter.InvestigationMode>();
            // Minimum saved cursor over the roots that are kept. The single read starts here, so
            // the root lagging most sees all of its records, while roots with later cursors also
            // receive the older records in the range.
            long earliestNextRecord = Int64.MaxValue;
            // Upper bound passed to the filter, and the value to which every successful root's
            // cursor is moved.
            long startingUsn = journalData.NextUsn;
            //#### rollback function
            Action disposeTasks = () =>
            {
                foreach (var req in createdRequests)
                {
                    req.Dispose();
                }
            };
            //#### rollback function
            Action rollbackProcessedRoots = () =>
            {
                // The update didn't happen, re add all
                foreach (var root in processedRoots)
                {
                    failedRoots.Add(root);
                }
                processedRoots.Clear();
                finalProcessingRoots.Clear();
            };
            // Update the cursor of the roots in the temporary collection that successfully processed all the journal
            // (it will be committed later if everything goes well)
            Action<long, ulong> onSucceededProcessing = delegate (long nextUSNRecord, ulong usnJournalID)
            {
                foreach (var root in processedRoots)
                {
                    root.OnJournalChangesProtected(nextUSNRecord, usnJournalID);
                }
            };
            // First, remove all the roots corrupted/outdated (saving them in the failed collection) and
            // then find paths to filter and build the final collection to associate changes with their respective roots
            List<T> rootsToRemove = new List<T>();
            foreach (var root in processedRoots)
            {
                // A root is unusable when its cursor lies before the journal's first record,
                // meaning records it needed were purged, or when the journal id changed. For
                // example, a cursor of 500 with FirstUsn 800 sends the root to failedRoots.
                if (root.JournalTrackingData.NextUSNRecord < journalData.FirstUsn
                    || root.JournalTrackingData.JournalID != journalData.UsnJournalID)
                {
                    failedRoots.Add(root);
                    rootsToRemove.Add(root);
                    continue;
                }
                // The filter key is the path without its drive letter; a directory root matches
                // its whole subtree and a file root matches only itself. Both Add calls throw if
                // two roots share a path.
                paths.Add(GetUrootedPath(root.LocalPath.FullPath), Directory.Exists(root.LocalPath.FullPath)
                        ? UsnFilter.InvestigationMode.WholeSubtree : UsnFilter.InvestigationMode.OnlyMe);
                finalProcessingRoots.Add(root.LocalPath, root);
                if (root.JournalTrackingData.NextUSNRecord < earliestNextRecord)
                {
                    earliestNextRecord = root.JournalTrackingData.NextUSNRecord;
                }
            }
            // The removed roots were added after the initialization of the for loop
            foreach (var root in rootsToRemove)
            {
                processedRoots.Remove(root);
            }
            // When every root failed, the method returns without reading the journal or creating
            // requests.
            if (processedRoots.Count == 0)
            {
                return;
            }
            // The filter limits records to the range from earliestNextRecord up to startingUsn.
            UsnFilter journalFilter = new UsnFilter(paths, new HashSet<string> { "~TST.~ls" },
                                            UsnInterestingReasons, null, earliestNextRecord, startingUsn);
            var finalCollection = new ObservedRootCollection<T>(finalProcessingRoots);
            try
            {
                journalReader.ReadJournal(usnRecord =>
                {
                    // Every record that passes the filter must map to a root; one that matches
                    // none throws RootFileNameChangedException, which aborts the read and disposes
                    // the requests created so far.
                    T root = finalCollection.GetRootForPath(IBardLocalPath.Wrap(usnRecord.FullRootedPath, _loggedUserContext.GetLogger()));
                    if (root == null)
                        throw new RootFileNameChangedException();
                    // Create and modify handling applies only to paths still on disk; records for
                    // paths that are gone reach only the delete and rename checks below.
                    if (Directory.Exists(usnRecord.FullRootedPath) || File.Exists(usnRecord.FullRootedPath))
                    {
                        // A closed record that created the file or changed its object id adds
                        // AddFile for Local roots and UpdateFile for every other synchronization
                        // type.
                        if (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonClose) &&
                                (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonFileCreate) ||
                                ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonObjectIdChange)))
                        {
                            _logger.Info("{[USN-C]}", $"{usnRecord.FullRootedPath} R={usnRecord.Reason:x2}");
                            root.WorkingTree.AddUnrootedPath(usnRecord.FullPath, root.SynchronizationType == SynchronizationType.Local
                                                                                                    ? QuickTreeAction.AddFile : QuickTreeAction.UpdateFile);
                        }
                        else if (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonClose) &&
                                (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonDataExtend) ||
                                 ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonDataOverwrite) ||
                                 ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonDataTruncation) ||
                                 ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonClose)
                                 || ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonRenameNewName)))
                        {
                            // Closed records with data or rename-new-name changes are recorded as
                            // a plain update.
                            _logger.Info("{[USN-M]}", $"{usnRecord.FullRootedPath} R={usnRecord.Reason:x2}");

                            root.WorkingTree.AddUnrootedPath(usnRecord.FullPath, QuickTreeAction.UpdateFile);
                        }
                        else _logger.Info("{[USN-R]}", $"{usnRecord.FullRootedPath} R={usnRecord.Reason:x2}");
                    }
                    // No more else-ifs for distinct reasons, because a deleted entity can be created again
                    if (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonFileDelete) ||
                        ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonRenameOldName))
                    {
                        // This check is independent of the existence test above, so a path that no
                        // longer exists still produces RemoveFile.
                        _logger.Info("{[USN-D]}", $"{usnRecord.FullRootedPath} R={usnRecord.Reason:x2}");
                        root.WorkingTree.AddUnrootedPath(usnRecord.FullPath,
                                                                    QuickTreeAction.RemoveFile);
                    }
                    if (ContainsReason(usnRecord.Reason, UsnReader.UsnReason.UsnReasonRenameNewName))
                    {
                        // The new name of a rename is recorded like a creation and also gets an
                        // active synchronization request for the new path; the request is tracked
                        // so it can be disposed on failure.
                        root.WorkingTree.AddUnrootedPath(usnRecord.FullPath, root.SynchronizationType == SynchronizationType.Local ?
                                                                            QuickTreeAction.AddFile : QuickTreeAction.UpdateFile);
                        var activeRequest = _globalFactory.CreateActiveSynchronizationRequest(
                            IBardLocalPath.Wrap(usnRecord.FullRootedPath, _loggedUserContext.GetLogger()));
                        createdRequests.Add(activeRequest);
                        root.AddSynchronizationRequest(activeRequest);
                    }
                }, journalFilter);
                // One timestamp is shared by all change-tree requests of this pass.
                DateTime now = DateTime.Now;
                // The journal is queried again after reading. If its first record now lies beyond
                // earliestNextRecord, part of the range was purged during the read, so every root
                // goes to failedRoots and the requests are disposed; for example, with an earliest
                // cursor of 500 and FirstUsn now 900.
                journalData = journalReader.QueryJournal();
                if (journalData.FirstUsn > earliestNextRecord)
                {
                    rollbackProcessedRoots();
                    disposeTasks();
                    return;
                }
                foreach (var root in processedRoots)
                {
                    // A root whose working tree is empty gets no changes request.
                    if (!root.WorkingTree.HasAtLeast(1)) continue;
                    var changesRequest = _globalFactory.CreateChangesTreeRequest(root.LocalPath, root.WorkingTree, now);
                    createdRequests.Add(changesRequest);
                    root.AddSynchronizationRequest(changesRequest);
                }
                // Cursors advance only after all requests exist, using the journal id from the
                // second query.
                onSucceededProcessing(startingUsn, journalData.UsnJournalID);
            }
            catch (UsnJournalReaderException)
            {
                // Both handlers only dispose the created requests and rethrow, so processedRoots
                // and failedRoots keep the state they had at that point.
                disposeTasks();
                throw;
            }
            catch (Exception)
            {
                disposeTasks();
                throw;
            }
        }
    }
}
