/*
 * Declares the contract for the local synchronization database. It covers adding, querying,
 * updating and deleting synchronized elements, root nodes, filters, schedules, triggers,
 * snapshots, credentials, working copies, USN tracking data, backup occurrences and multi-database
 * tasks. Most element operations come in pairs: one is keyed by a local path and the other by a
 * visual remote path, so callers can work from whichever side of the synchronization they hold.
 * Lookups come in three styles: plain getters, Try-methods that report success through a bool plus
 * an out parameter, and variants named WithExceptionThrowing. The aliases below make the bare
 * names Schedule and Trigger refer to the task-scheduler types, while the FileSchedule and
 * DatabaseSchedule methods at the end use the separate new-schedule models.
 */
#region Using Directives

using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.RemoteCommunication;
using CoreStructure.TaskScheduler;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using Schedules.Schedules;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using SynchDb.MultiDatabaseBackup.Impl;
using SynchDb.NewSchedulesRepositories;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Schedule = CoreStructure.TaskScheduler.Schedule;
using Trigger = CoreStructure.TaskScheduler.Trigger;

#endregion

namespace SynchDb
{
    /// <summary>
    /// Dispose is declared as an ordinary member and the interface does not extend IDisposable. A
    /// using statement over a variable of this interface type therefore will not compile, and
    /// holders of such a variable must call Dispose themselves.
    /// </summary>
    public interface IEntityActionsPerformer
    {
        long AddFilter(FilterData filterData);

        long AddSchedule(Schedule schedule);

        void AddSnapshot(SnapshotData snapshotData);

        void AddSnapshotUsage(SnapshotUsageData snapshotUsage);

        /// <summary>
        /// Adds one element that is not a root, from its local path alone. It takes explicit local
        /// and transfer statuses, and databaseId may be null.
        /// </summary>
        void AddToSynchronizationAsNonRoot(IBardLocalPath path, LocalElementStatus localStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId);

        /// <summary>
        /// Batch counterpart of the overload above. It takes NonRootElement items together with a
        /// collection of already stored ISynchronizedElement entries, rather than one path with its
        /// statuses.
        /// </summary>
        void AddToSynchronizationAsNonRoot(ICollection<NonRootElement> elements, ICollection<ISynchronizedElement> directoriesInDatabase);
        /// <summary>
        /// Adding a root needs both the local and the visual remote path, unlike elements that are
        /// not roots. The database, schedule and credentials ids are nullable, so a root can be
        /// created without any of them.
        /// </summary>
        void AddToSynchronizationAsRoot(IBardLocalPath path, IBardVisualRemotePath remotePath, LocalElementStatus localStatus, RemoteFileDescription remoteFileDescription, bool forceVSS,
                                                LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, long? scheduleId,
                                                int? credentialsId, bool twoWaySync);

        void AddUSNTrackingData(USNJournalTrackingData trackingData);

        bool CheckIfScheduleExists(string scheduleName);

        bool DbTaskExist(long remoteBackupTaskId);

        /// <summary>
        /// The name is kept as spelled. Callers must use this exact identifier.
        /// </summary>
        bool DefferedSynchronizationsExists(IBardVisualRemotePath remotePath);

        void DeleteCredentials(CredentialsData credentialsData);

        void DeleteDeferredSynchronization(DeferredSynchronizationData deferredData);

        void DeleteElement(IBardPath path);

        void DeleteMultiDbTask(long multiDbTaskId);

        void DeleteSchedule(long scheduleId);

        void DeleteSingleFilter(long profileId);

        void DeleteSingleSchedule(ScheduleData scheduleData);

        void DeleteSingleSnapshot(SnapshotData snapshot);

        void DeleteSingleWorkingCopy(WorkingCopyData workingCopy);

        void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage);

        void DeleteTrigger(long triggerId);

        /// <summary>
        /// This is the only way to release the instance through this interface, because IDisposable
        /// is not inherited.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Schedules can be written through AddSchedule, EditSchedule or InsertOrUpdateSchedule,
        /// and each returns a long. Callers choose among them based on whether the schedule is
        /// already stored.
        /// </summary>
        long EditSchedule(Schedule schedule);

        bool FileExistsInDatabase(IBardLocalPath path);

        bool FileExistsInDatabase(IBardVisualRemotePath path);

        void FindAndFixSpecialSchedulesAmongNormal();

        ISynchronizationRoot FindParentRootNodeByLocalPath(IBardLocalPath localPath);

        ISynchronizationRoot FindParentRootNodeByRemotePath(IBardVisualRemotePath remotePath);

        bool FolderExistsInDatabase(IBardLocalPath path);

        bool FolderExistsInDatabase(IBardVisualRemotePath path);

        ICollection<CredentialsData> GetAllCredentials();

        ICollection<DeferredSynchronizationData> GetAllDeferredSynchronizations();

        /// <summary>
        /// The local and remote overloads return the same element type, so results from either side
        /// can be handled alike.
        /// </summary>
        ICollection<ISynchronizedElement> GetAllElementBelow(IBardLocalPath localPath);

        ICollection<ISynchronizedElement> GetAllElementBelow(IBardVisualRemotePath remotePath);

        ICollection<ISynchronizedFile> GetAllFilesDataByLocalPath(IBardLocalPath pathToParentDirectory);

        ICollection<ISynchronizedFile> GetAllFilesDataByRemotePath(IBardVisualRemotePath remotePathToParentDirectory);

        ProfiledItemsCollection<FilterData> GetAllFilters();

        ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath);

        ICollection<ISynchronizedFolder> GetAllFoldersByStatus(SynchronizationStatus status);

        ICollection<ISynchronizedFolder> GetAllFoldersDataByLocalPath(IBardLocalPath pathToParentDirectory);

        List<BackupTasks> GetAllLocalTasks();

        IEnumerable<IBackupOccurence> GetAllNewestBackupOccurences();

        ProfiledItemsCollection<ScheduleData> GetAllSchedules();

        ICollection<SnapshotData> GetAllSnapshots();

        ICollection<SnapshotUsageData> GetAllSnapshotUsages();

        ICollection<USNJournalTrackingData> GetAllUSNTrackingData();

        ICollection<WorkingCopyData> GetAllWorkingCopies();

        IEnumerable<IBackupOccurence> GetBackupHistoryByBackupId(long backupId);

        /// <summary>
        ///     Gets backup occurence by transfer group guid
        /// </summary>
        IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid);

        IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long backupId);

        BackupTasks GetBackupTask(long localBackupId);

        IList<long> GetDatabasesBackupIds();

        List<long> GetDatabaseBackupsIds(long scheduleId);

        /// <summary>
        /// The default ids for filters and for the database, file and weekly schedules are
        /// nullable. Callers must handle a null result before using any of them.
        /// </summary>
        long? GetDefaultIdForFilters();

        long? GetDefaultScheduleDatabasesId();

        long? GetDefaultScheduleFilesId();

        long? GetDefaultScheduleWeeklyId();

        /// <summary>
        /// Returns a nullable long, not element data. GetElementDataByLocalPath is the member that
        /// returns the element itself.
        /// </summary>
        long? GetElementByLocalPath(IBardLocalPath localPath);

        /// <summary>
        /// Returns the mutable element interface. The Try-variants further down hand out the
        /// read-only ISynchronizedElement instead.
        /// </summary>
        IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath);

        IMutableSynchronizedElement GetElementDataByRemotePath(IBardVisualRemotePath remotePath);

        ISynchronizedFile GetFileDataByLocalPath(IBardLocalPath pathToElement);

        ISynchronizedFile GetFileDataByRemotePath(IBardVisualRemotePath remotePath);

        ISynchronizationRoot GetFilesBackup(long backupId);

        ICollection<ISynchronizationRoot> GetFilesBackups();

        ICollection<ISynchronizationRoot> GetFilesBackups(IEnumerable<long> ids);

        /// <summary>
        /// The filter can be looked up by database task, by synchronization root, by numeric id or
        /// by name.
        /// </summary>
        FilterData GetFilter(IDatabaseServerTask rootNode);

        FilterData GetFilter(ISynchronizationRoot rootNode);

        FilterData GetFilter(long filterId);

        FilterData GetFilter(string filterName);

        ISynchronizedFolder GetFolderByRemoteId(long remoteId);

        ISynchronizedFolder GetFolderDataByLocalPath(IBardLocalPath pathToElement);

        ISynchronizedFolder GetFolderDataByRemotePath(IBardVisualRemotePath remotePath);

        ICollection<ISynchronizedElement> GetModifiedElementBelow(IBardLocalPath localPath);

        ICollection<ISynchronizedElement> GetModifiedElementBelow(IBardVisualRemotePath remotePath);

        MultiDbTask GetMultiDbTaskBybackupTaskRemoteId(long backupTaskRemoteId);

        MultiDbTask GetMultiDbTaskByLocalId(long localId);

        IList<MultiDbTask> GetMultiDbTaskForScheduleId(long scheduleId);

        long GetLocalIdByApiId(Guid apiId);

        IBackupOccurence GetNewestBackupOccurenceByTransferGroupId(long backupId);

        /// <summary>
        /// The MultiDbTaskOccurrenceIdentity returned here has the same type as the last parameter
        /// of InsertOrUpdateBackupOccurence. This lets an occurrence be linked to its
        /// multi-database task.
        /// </summary>
        MultiDbTaskOccurrenceIdentity AddMultiDbTaskOcurrence(MultiDbTask multiDbTask);

        IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences();

        long? GetPort(string rootNodePath);

        IList<MultiDbTask> GetAllMultiDbTasks(IList<long> filteredTasks);

        ISynchronizationRoot GetRootNode(long rootNodeId);

        ISynchronizationRoot GetRootNode(string localPath);

        List<long> GetRootNodeIdsByScheduleId(long scheduleId);

        /// <summary>
        /// Counterparts of TryToGetRootNode. Those report a missing root through their bool result.
        /// </summary>
        ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardLocalPath localPath);

        ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardVisualRemotePath remotePath);

        Schedule GetSchedule(long scheduleId);


        /// <summary>
        /// Returns a descriptor rather than the full Schedule, for callers that do not need the
        /// whole schedule object.
        /// </summary>
        IScheduleDescriptor GetScheduleDescriptor(long scheduleId);

        long GetScheduleIdByTriggerId(long triggerId);

        string GetScheduleName(long scheduleId);

        /// <summary>
        /// Passing true restricts the result to predefined schedules.
        /// </summary>
        List<Schedule> GetSchedules(bool onlyPreDefinedSchedules);

        IScheduleDescriptor[] GetSchedulesDescriptors();

        ICollection<ISynchronizationRoot> GetSynchronizationRootChildren(IBardVisualRemotePath root);

        ICollection<ISynchronizationRoot> GetSynchronizationRootElements();

        Trigger GetTriggerById(long triggerId);

        /// <summary>
        /// Trigger ids for a schedule come back as an array, while GetAllTriggersByScheduleId
        /// returns TriggerWrapper objects in a List.
        /// </summary>
        long[] GetTriggerIdsForSchedule(long scheduleId);

        List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId);

        ICollection<ISynchronizationRoot> GetTwoWaySynchronizationRootElements();

        CredentialsData InsertCredentials(CredentialsData data);

        /// <summary>
        ///     Inserts a MultiDbTask
        /// </summary>
        MultiDbTask InsertMultiDbTask(MultiDbTaskCRUDModel model);

        /// <summary>
        /// The occurrence is keyed here by a string guid, whereas
        /// GetBackupOccurenceByTransferGroupGuid takes a Guid, so callers convert between the two
        /// forms.
        /// </summary>
        void InsertOrUpdateBackupOccurence(TransferGroupStatus status, TransferGroupOutcome outcome, string guid, long backupId, TransferGroupType type, TransferGroupDetailedStatus detailedStatus, MultiDbTaskOccurrenceIdentity remoteMultiDbTaskId);

        /// <summary>
        ///     Inserts provided schedule or updates it
        /// </summary>
        long InsertOrUpdateSchedule(Schedule schedule);

        bool IsIgnored(IBardLocalPath localPath);

        bool IsSynchronized(IBardLocalPath localPath);

        bool IsSynchronized(IBardVisualRemotePath remotePath);

        /// <summary>
        /// Removes occurrences for one backup id. RemoveOldBackupOccurences takes no key.
        /// </summary>
        void RemoveBackupOccurences(long backupId);

        void RemoveDbBackup(long id);

        void RemoveFromSynchronization(IBardLocalPath localPath);

        void RemoveFromSynchronization(IBardVisualRemotePath remotePath);

        void RemoveOldBackupOccurences();

        /// <summary>
        /// A synchronized element is renamed on both sides, so both the old and new remote paths
        /// and the old and new local paths are required. RenameUnsynchronizedElement needs only the
        /// remote pair.
        /// </summary>
        void RenameSynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath,
                                       IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath);

        void RenameUnsynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath);

        void SetCompression(ISynchronizationRoot root, bool compression);

        void SetFilter(ISynchronizationRoot root, long filterID);

        void SetMinimalModificationDateForElementAndChildren(IBardVisualRemotePath remotePath);

        void SetSchedule(ISynchronizationRoot root, long scheduleId);

        void SetScheduleToNonDefault(string type);

        bool TriggerExists(long triggerId);

        /// <summary>
        /// Returns false when no element is found. In that case the out parameter should not be
        /// relied on.
        /// </summary>
        bool TryGetElementDataByLocalPath(IBardLocalPath localPath, out ISynchronizedElement element);

        bool TryGetElementDataByRemotePath(IBardVisualRemotePath remotePath, out ISynchronizedElement element);

        /// <summary>
        /// Non-throwing root lookups. The bool result says whether rootNode was found for the given
        /// path.
        /// </summary>
        bool TryToGetRootNode(IBardLocalPath localPath, out ISynchronizationRoot rootNode);

        bool TryToGetRootNode(IBardVisualRemotePath remotePath, out ISynchronizationRoot rootNode);

        /// <summary>
        /// Counterpart of IsIgnored for bringing an ignored local path back under synchronization,
        /// with a given transfer status and modification time.
        /// </summary>
        void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, LastTransferStatus transferStatus, DateTime modificationTime);

        void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag);

        void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter);

        void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence);

        void UpdateCredentials(CredentialsData data);

        void UpdateCredentialsId(ISynchronizationRoot root, int? credentialsID);

        void UpdateDatabaseId(IBardLocalPath localPath, long? dbId);

        void UpdateDatabaseId(IBardVisualRemotePath remotePath, long? dbId);

        /// <summary>
        /// Both schedule updates apply one scheduleId to a list of task remote ids: one for
        /// database tasks and one for file tasks.
        /// </summary>
        void UpdateDatabaseTaskSchedule(IList<long> taskRemoteId, long scheduleId);

        void UpdateFileTasksSchedule(IList<long> taskRemoteId, long scheduleId);

        void UpdateFilter(FilterData filterToSave);

        void UpdateForceHashsum(ISynchronizationRoot root, bool forceHashsum);

        void UpdateForceVSS(ISynchronizationRoot root, bool forceVSS);

        void UpdateHashsum(IBardPath path, string hashsum);

        void UpdateModificationDateByLocalPath(IBardLocalPath localPath, DateTime date);

        void UpdateModificationDateByRemotePath(IBardVisualRemotePath remotePath, DateTime date);

        void UpdateMultiDbTask(MultiDbTask multiDbTask);

        void UpdateRevision(IBardPath path, long revision);

        void UpdateSubtreeRemotePaths(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath);

        void UpdateTaskDatabaseId(ISynchronizationRoot root, long? databaseID);

        /// <summary>
        /// Transfer status can be set per local path, per remote path, or in bulk from a List of
        /// NonRootElement.
        /// </summary>
        void UpdateTransferStatusByLocalPath(IBardLocalPath localPath, LastTransferStatus transferStatus);

        void UpdateTransferStatusByRemotePath(IBardVisualRemotePath remotePath, LastTransferStatus transferStatus);

        void UpdateTransferStatusByLocalPath(List<NonRootElement> elementsToUpdate);

        void UpdateUSNTrackingData(USNJournalTrackingData trackingData);

        void UpdateWorkingCopy(WorkingCopyData workingCopy);

        /// <summary>
        /// These methods mirror the IScheduleRepository operations (add, update, delete, get one,
        /// get all), once for FileSchedule and once for DatabaseSchedule. They keep these models
        /// apart from the aliased task-scheduler Schedule.
        /// </summary>
        long AddFileSchedule(FileSchedule schedule);
        long UpdateFileSchedule(FileSchedule schedule);
        void DeleteFileSchedule(long scheduleId);
        FileSchedule GetFileSchedule(long scheduleId);
        List<FileSchedule> GetFileSchedules();
        long AddDbSchedule(DatabaseSchedule schedule);
        long UpdateDbSchedule(DatabaseSchedule schedule);
        void DeleteDbSchedule(long scheduleId);
        DatabaseSchedule GetDbSchedule(long scheduleId);
        List<DatabaseSchedule> GetDbSchedules();
    }

    /// <summary>
    /// Adds a single Refresh operation on top of the full entity contract.
    /// </summary>
    public interface IRefreshableEap : IEntityActionsPerformer
    {
        void Refresh();
    }
}
