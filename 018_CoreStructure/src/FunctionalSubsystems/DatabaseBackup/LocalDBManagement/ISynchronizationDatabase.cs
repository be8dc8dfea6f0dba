using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseStructures;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.TaskScheduler;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    /// <summary>
    /// Combines profile, lock, backup occurrence and multi-file task occurrence storage into one
    /// contract for the local synchronisation database.
    /// </summary>
    public interface ISynchronizationDatabase : IProfilesDatabase,
        ILockableDatabase, IBackupOccurencesDatabase, IMultiFileTaskOccurrencesDatabase
    {
		/// <summary>
		/// Returns null when the path has no remote parent recorded.
		/// </summary>
		long? GetRemoteParentIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null);

		BackupTypeEnum GetBackupType(Guid backupId, IDbAccessOptions options = null);

		/// <summary>
		/// Directory counterpart of GetRemoteParentIdByLocalPath; null when nothing is recorded for
		/// the path.
		/// </summary>
		long? GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <summary>
		/// Needs the scheduler so default schedules can be created; the default schedule ID getters
		/// further down depend on this having run.
		/// </summary>
		Task InitializeDefaultValues(IScheduler schedulesFacade, IDbAccessOptions options);

		/// <summary>
		/// Methods that change data take an IDatabaseLock, so the caller must already hold the
		/// database lock.
		/// </summary>
		void AddSnapshot(SnapshotData snapshot, IDatabaseLock dbLock, IDbAccessOptions options = null);
		void AddSnapshotUsage(SnapshotUsageData usageData, IDatabaseLock dbLock, IDbAccessOptions options = null);

		/// <summary>
		/// Each GetAll method returns the whole table, so cost grows with the number of rows.
		/// </summary>
		ICollection<WorkingCopyData> GetAllWorkingCopies(IDbAccessOptions options = null);
		ICollection<SnapshotData> GetAllSnapshots(IDbAccessOptions options = null);
		ICollection<SnapshotUsageData> GetAllSnapshotUsages(IDbAccessOptions options = null);

		void DeleteSnapshot(SnapshotData snapshot, IDatabaseLock dbLock, IDbAccessOptions options = null);
		void DeleteWorkingCopy(WorkingCopyData workingCopy, IDatabaseLock dbLock, IDbAccessOptions options = null);
		void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage, IDatabaseLock dbLock, IDbAccessOptions options = null);

		void UpdateWorkingCopy(WorkingCopyData workingCopy, IDatabaseLock dbLock, IDbAccessOptions options = null);

		/// <summary>
		/// Update expects an existing tracking record; use AddUSNTrackingData for a volume that has
		/// none yet.
		/// </summary>
		void UpdateUSNTrackingData(USNJournalTrackingData data, IDatabaseLock dbLock, IDbAccessOptions options = null);

		void AddUSNTrackingData(USNJournalTrackingData trackingData, IDatabaseLock dbLock, IDbAccessOptions options = null);

		ICollection<USNJournalTrackingData> GetAllUSNTrackingData(IDbAccessOptions options = null);

		/// <summary>
		/// The overloads that take a remote or local path object leave options optional, while the
		/// string overloads require it.
		/// </summary>
		bool FileExistsInDatabase(IBardVisualRemotePath remotePath, IDbAccessOptions options = null);

		bool FolderExistsInDatabase(IBardVisualRemotePath remotePath, IDbAccessOptions options = null);

		bool FileExistsInDatabase(IBardLocalPath localPath, IDbAccessOptions options = null);

		bool FolderExistsInDatabase(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <summary>
		/// The path here is a raw string, unlike the IBardLocalPath overloads.
		/// </summary>
		bool FileExistsInDatabase(string localPath, IDbAccessOptions options);

		bool FolderExistsInDatabase(string localPath, IDbAccessOptions options);

		bool PathContainsFile(string path, IDbAccessOptions options);

		bool PathContainsDirectory(string path, IDbAccessOptions options);

		/// <summary>
		/// Unlike the exists checks, this one takes a plain string path with optional options.
		/// </summary>
		bool DirectoryIsPartOfBackup(string path, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Returns every backup and synchronisation root in the database.
		/// </summary>
		ICollection<ISynchronizationRoot> GetRootElements(IDbAccessOptions options = null);

		ISynchronizationRoot GetSyncDirectoryPath(IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of element for which we are looking for its root node</param>
		/// <remarks>
		/// It is guaranteed that path separators in returned path is '/'
		/// </remarks>
		ISynchronizationRoot GetRootNode(IBardLocalPath localPath, IDbAccessOptions options = null);
		/// <summary>
		/// Looks the root up by its numeric backup ID rather than by a path.
		/// </summary>
		ISynchronizationRoot GetRootNode(long backupId, IDbAccessOptions options = null);

        /// <summary>
        /// Takes the same long backup ID as GetRootNode(long).
        /// </summary>
        ISynchronizationRoot GetFilesBackup(long backupId, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of element for which we are looking for its root node</param>
		/// <param name="root">The root found in DB, or null if not present</param>
		/// <returns>True if exists, false otherwise</returns>
		/// <remarks>
		/// It is guaranteed that path separators in returned path is '/'
		/// </remarks>
		bool TryToGetRootNode(IBardLocalPath localPath, out ISynchronizationRoot root, IDbAccessOptions options = null);

		/// <param name="localPathToDirectory">Local (windows-based) file system style path of the directory whose files we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedFile> GetAllFilesData(IBardLocalPath localPathToDirectory, IDbAccessOptions options = null);

		/// <summary>
		/// Looks the folder up by its remote ID, not by a path.
		/// </summary>
		ISynchronizedFolder GetFolderData(long remoteId, IDbAccessOptions options = null);

		/// <param name="localPathToParentDirectory">Local (windows-based) file system style path of the directory whose sub-directories we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedFolder> GetAllFoldersData(IBardLocalPath localPathToParentDirectory, IDbAccessOptions options = null);

		/// <param name="localPathToElement">Local (windows-based) file system style path of element for which we are looking for its root node</param>
		/// <remarks>
		/// It is guaranteed that path separators in returned path is '/'
		/// </remarks>
		ISynchronizationRoot FindParentRootNode(IBardLocalPath localPathToElement, IDbAccessOptions options = null);

		/// <summary>
		/// Remote-path lookup; TryGetElementData is the non-throwing form for paths that may be
		/// missing.
		/// </summary>
		ISynchronizedElement GetElementData(IBardVisualRemotePath remotePath, IDbAccessOptions options = null);



        /// <summary>
        /// Maps a remote path back to the local path recorded for it.
        /// </summary>
        IBardLocalPath GetLocalPath(IBardVisualRemotePath remotePath, IDbAccessOptions options = null);

		/// <summary>
		/// Returns false and a null element when the remote path is not in the database.
		/// </summary>
		bool TryGetElementData(IBardVisualRemotePath remotePath, out ISynchronizedElement element, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of the element to get from synchronization DB</param>
		/// <returns>True if specified element exists in DB, false otherwise</returns>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		bool TryGetElementData(IBardLocalPath localPath, out ISynchronizedElement element, IDbAccessOptions options = null);

		/// <returns>The DB ID or null if path is not in DB</returns>
		long? GetElementIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <summary>
		/// Non-Try local-path lookup; use TryGetElementData when the path may be missing.
		/// </summary>
		ISynchronizedElement GetElementData(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <summary>
		/// Determines if <paramref name="localPath"/> element is synchronized
		/// </summary>
		/// <param name="localPath">Local (windows-based) file system style path of element we are interested in</param>
		/// <returns>
		/// True if exists in synchronization database. 
		/// False if does not exist in synchronization database.
		/// </returns>
		bool IsSynchronized(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <summary>
		/// Overload without a lock; the next overload passes a lock already held by the caller.
		/// </summary>
		void AddToSynchronizationAsNonRoot(IBardLocalPath localPath, LocalElementStatus localStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, IDbAccessOptions options = null);

		void AddToSynchronizationAsNonRoot(IBardLocalPath localPath, LocalElementStatus localStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, IDatabaseLock dbKey, IDbAccessOptions options = null);

		/// <summary>
		/// Batch form: every element in the list is added under one synchronisation root.
		/// </summary>
		void AddToSynchronizationAsNonRoot(List<NonRootElement> elementsToAdd, IBardLocalPath synchronizationRoot, IDbAccessOptions options = null);

		/// <summary>
		/// The nullable IDs mean no database entry, schedule, credentials, filter or multi-file
		/// task is linked; twoWaySync marks a synchronised folder rather than a one-way backup.
		/// </summary>
		void AddToSynchronizationAsRoot(IBardLocalPath localPath, IBardVisualRemotePath remotePath, IFSInfo localInfo, RemoteFileDescription remoteFileDescription,  bool forceVSS, LastTransferStatus transferStatus, DateTime modificationTime, 
			long? databaseId, long? scheduleId, int? credentials, bool twoWaySync, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParameters, IDbAccessOptions options = null);
		/// <summary>
		/// Turns synchronisation back on for an element that was previously ignored.
		/// </summary>
		void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, LastTransferStatus transferStatus, DateTime modificationTime, IDbAccessOptions options = null);

		/// <summary>
		/// Requires a lock, unlike DeleteElement, which has an overload without one.
		/// </summary>
		void RemoveFromSynchronization(IBardLocalPath localPath, IDatabaseLock dbKey, IDbAccessOptions options = null);

		/// <summary>
		/// Each update below comes in pairs: one without a lock, and one that runs under a lock the
		/// caller already holds.
		/// </summary>
		void UpdateModificationDate(IBardLocalPath localPath, DateTime date, IDbAccessOptions options = null);
		void UpdateModificationDate(IBardLocalPath localPath, DateTime date, IDatabaseLock dbKey, IDbAccessOptions options = null);

		void UpdateRevision(IBardLocalPath localPath, long revision, IDbAccessOptions options = null);
		void UpdateRevision(IBardLocalPath localPath, long revision, IDatabaseLock dbKey, IDbAccessOptions options = null);

		/// <summary>
		/// Passing null clears the stored database ID.
		/// </summary>
		void UpdateDatabaseId(IBardLocalPath localPath, long? dbId, IDbAccessOptions options = null);
		void UpdateDatabaseId(IBardLocalPath localPath, long? dbId, IDatabaseLock dbKey, IDbAccessOptions options = null);

		void UpdateTaskDatabaseID(IBardLocalPath localPath, long? databaseID, IDatabaseLock dbLock, IDbAccessOptions options = null);

		void UpdateTransferStatus(IBardLocalPath localPath, LastTransferStatus transferStatus, IDatabaseLock dbKey, IDbAccessOptions options = null);

		/// <summary>
		/// Batch status update with no lock parameter.
		/// </summary>
		void UpdateTransferStatus(List<NonRootElement> elementsToUpdate, IDbAccessOptions options = null);

		void DeleteElement(IBardLocalPath path, IDbAccessOptions options = null);
		void DeleteElement(IBardLocalPath path, IDatabaseLock dbKey, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of the directory whose tree we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedElement> GetAllElementsBelow(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of the directory whose tree we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of the directory whose tree we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedFile> GetAllFilesBelow(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of the directory whose tree we are lookin for</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		ICollection<ISynchronizedElement> GetModifiedElementsBelow(IBardLocalPath localPath, IDbAccessOptions options = null);

		/// <param name="localPath">Local (windows-based) file system style path of subtree's root element</param>
		/// <param name="dontCacheElements">Saves the memory by not caching elements. It disables cache mechanism, therefore the function throws <code>NotSupportedExceptions</code> when requesting unexisting paths</param>
		/// <param name="getModifiedElementsOnly">Retrive only elements changed since lastDescentInto</param>
		/// <remarks>
		/// Path separators in returned paths will be '/'
		/// </remarks>
		IElementsCache GetAllElementBelowCached(IBardLocalPath localPath, bool dontCacheElements = false, bool getModifiedElementsOnly = false, IDbAccessOptions options = null);

		/// <summary>
		/// A null credentialsID clears the stored credentials; multiFileTaskId narrows the update
		/// to one task when it is given.
		/// </summary>
		void UpdateCredentialsId(ISynchronizationRoot root, int? credentialsID, IDatabaseLock l, IDbAccessOptions options = null, long? multiFileTaskId = null);

		void UpdateHashsum(IBardLocalPath localPath, string hashsum, IDbAccessOptions options = null);

		/// <summary>
		/// Stores the nonce as raw bytes for the element at the local path.
		/// </summary>
		void UpdateEncryptionNonce(IBardLocalPath localPath, byte[] nonce, IDbAccessOptions options = null);

		/// <summary>
		/// Writes status updates queued by the single-element UpdateTransferStatus; queued updates
		/// are not guaranteed to be stored until this is called.
		/// </summary>
		void FlushQueuedTransferStatusUpdates(IDbAccessOptions options);

		/// <summary>
		/// When doUpdateHashSum is false, the hashSum argument is not meant to be stored.
		/// </summary>
		void UpdateTransferStatus(TransferType transferType, long elementSizeB, IBardLocalPath localPath, LastTransferStatus transferStatus, DateTime lastModificationTime, bool doUpdateHashSum, string hashSum, long? databaseId, IDbAccessOptions options);

		/// <summary>
		/// Inserts the occurrence when none exists for the guid, otherwise updates it.
		/// </summary>
		void InsertOrUpdateBackupOccurence(TransferGroupStatus status, TransferGroupOutcome outcome, string guid, long backupId, TransferGroupType type, TransferGroupDetailedStatus detailedStatus, SynchDb.MultiDbTaskOccurrenceIdentity multiDbTaskRemoteID = null, IDbAccessOptions options = null);
		void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence, IDbAccessOptions options = null);
		/// <summary>
		/// Removes by remote ID, under a lock the caller already holds.
		/// </summary>
		void RemoveFromBackupOccurences(long remoteId, IDatabaseLock l, IDbAccessOptions options = null);

		/// <summary>
		/// Returns null when the root has no port recorded.
		/// </summary>
		long? GetPort(string rootNodePath, IDbAccessOptions options = null);

		void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter, IDbAccessOptions options = null);

		void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag, IDbAccessOptions options = null);

		/// <summary>
		/// Each default schedule ID is null until InitializeDefaultValues has created that
		/// schedule.
		/// </summary>
		long? GetDefaultScheduleDbOptimalId(IDbAccessOptions options = null);
		long? GetDefaultScheduleDbOftenId(IDbAccessOptions options = null);
		long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions options = null);

		/// <summary>
		/// Converts a remote GUID to a local ID; the return is not nullable, so the caller must
		/// handle a missing backup.
		/// </summary>
		long GetFileBackupLocalIdByRemoteId(Guid remoteId, IDbAccessOptions options = null);
	}
}
