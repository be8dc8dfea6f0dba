/*
 * Wraps a replaceable IEntityActionsPerformer behind one long-lived object. A factory is supplied
 * at construction and produces the store, and every interface member forwards its arguments to
 * whichever store _inner holds when the call is made. The constructor runs Refresh once, so a
 * store exists before any forwarding member can be reached. Later Refresh calls build a new store
 * first and only then dispose the old one, so holders of this wrapper keep the same reference
 * while the object behind it changes. Apart from the constructor and Refresh, each member is a
 * single pass-through line, and results and exceptions come straight from the inner store.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;
using Schedules.Schedules;
using System;
using System.Collections.Generic;
using SynchDb.Models;
using SynchDb.NewSchedulesRepositories;

namespace SynchDb
{
    /// <summary>
    /// Implements both interfaces, so it can be handed to code that takes an
    /// IEntityActionsPerformer, while the code that owns it keeps this wrapper to rebuild the store
    /// behind it.
    /// </summary>
    public class RefreshableEap : IRefreshableEap, IEntityActionsPerformer
    {
        /// <summary>
        /// Starts null, and the constructor's Refresh call fills it with the factory's first
        /// result. It is not readonly because Refresh replaces the reference rather than changing
        /// the store it points to.
        /// </summary>
        private IEntityActionsPerformer _inner;
        /// <summary>
        /// Invoked once by the constructor and once per later Refresh. Each call must yield a store
        /// distinct from the one in _inner, because Refresh disposes the previous reference. A
        /// factory that returned the same instance twice would leave _inner pointing at a store
        /// that Refresh has just disposed.
        /// </summary>
        private readonly Func<IEntityActionsPerformer> _eapFactory;

        /// <summary>
        /// eapFactory must be non-null, because Refresh invokes it immediately and a null delegate
        /// throws NullReferenceException here. Any exception from the factory also escapes the
        /// constructor, so no wrapper is ever created without a first store.
        /// </summary>
        public RefreshableEap(Func<IEntityActionsPerformer> eapFactory)
        {
            _eapFactory = eapFactory;
            // Running Refresh here sets _inner before any forwarding member can run. On this first
            // call _inner is still null, so the previous?.Dispose step in Refresh does nothing.
            Refresh();
        }

        /// <summary>
        /// Builds a new inner store from the factory and swaps it in. The swap happens only after
        /// the factory returns. If the factory throws, _inner keeps the previous store and the
        /// exception reaches the caller. After the swap, the store being replaced is disposed.
        /// </summary>
        public void Refresh()
        {
            var previous = _inner;
            _inner = _eapFactory.Invoke();
            // The null-conditional covers the constructor's call, when there is no earlier store.
            // Objects handed out earlier by forwarding members, such as element data, collections
            // or lists, came from the store disposed here and are not moved to the new one.
            previous?.Dispose();
        }
        /// <summary>
        /// Every forwarding member reads _inner at the moment of the call, so after a Refresh this
        /// and every later call reach the new store. The returned id is whatever that store
        /// produces.
        /// </summary>
        public long AddFilter(FilterData filterData)
        {
            return _inner.AddFilter(filterData);
        }

        public long AddSchedule(CoreStructure.TaskScheduler.Schedule schedule)
        {
            return _inner.AddSchedule(schedule);
        }

        public void AddSnapshot(SnapshotData snapshotData)
        {
            _inner.AddSnapshot(snapshotData);
        }

        public void AddSnapshotUsage(SnapshotUsageData snapshotUsage)
        {
            _inner.AddSnapshotUsage(snapshotUsage);
        }

        /// <summary>
        /// The default for databaseId is the one declared on this wrapper. When a caller omits it,
        /// null is passed explicitly to the inner method, so any default declared on the inner
        /// store's method is never applied through this path.
        /// </summary>
        public void AddToSynchronizationAsNonRoot(IBardLocalPath path, LocalElementStatus localStatus, BaseStructures.LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId = null)
        {
            _inner.AddToSynchronizationAsNonRoot(path, localStatus, transferStatus, modificationTime, databaseId);
        }

        /// <summary>
        /// Both collections are handed to the inner store by reference. The wrapper neither copies
        /// them, nor checks them for null or emptiness, nor looks at their contents.
        /// </summary>
        public void AddToSynchronizationAsNonRoot(ICollection<NonRootElement> elements, ICollection<BaseStructures.ISynchronizedElement> directoriesInDatabase)
        {
            _inner.AddToSynchronizationAsNonRoot(elements, directoriesInDatabase);
        }

        /// <summary>
        /// All eleven arguments go through in their declared order. As with the single-path
        /// non-root overload, the optional databaseId, scheduleId, credentialsId and twoWaySync
        /// take this wrapper's defaults when omitted, and those values are passed on explicitly.
        /// </summary>
        public void AddToSynchronizationAsRoot(IBardLocalPath path, IBardVisualRemotePath remotePath, LocalElementStatus localStatus, CoreStructure.RemoteCommunication.RemoteFileDescription remoteFileDescription, bool forceVSS, BaseStructures.LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId = null, long? scheduleId = null, int? credentialsId = null, bool twoWaySync = false)
        {
            _inner.AddToSynchronizationAsRoot(path, remotePath, localStatus, remoteFileDescription, forceVSS, transferStatus, modificationTime, databaseId, scheduleId, credentialsId, twoWaySync);
        }

        public void AddUSNTrackingData(USNJournalTrackingData trackingData)
        {
            _inner.AddUSNTrackingData(trackingData);
        }

        /// <summary>
        /// The answer comes only from the store in _inner at call time. The same name checked
        /// before and after a Refresh is answered by two different store instances.
        /// </summary>
        public bool CheckIfScheduleExists(string scheduleName)
        {
            return _inner.CheckIfScheduleExists(scheduleName);
        }

        public bool DbTaskExist(long remoteBackupTaskId)
        {
            return _inner.DbTaskExist(remoteBackupTaskId);
        }

        public bool DefferedSynchronizationsExists(IBardVisualRemotePath remotePath)
        {
            return _inner.DefferedSynchronizationsExists(remotePath);
        }

        public void DeleteCredentials(CredentialsData credentialsData)
        {
            _inner.DeleteCredentials(credentialsData);
        }

        public void DeleteDeferredSynchronization(DeferredSynchronizationData deferredData)
        {
            _inner.DeleteDeferredSynchronization(deferredData);
        }

        /// <summary>
        /// Takes the general IBardPath rather than a local or remote path type. The argument
        /// reaches the inner method unchanged, so the inner store alone decides how that path is
        /// interpreted.
        /// </summary>
        public void DeleteElement(IBardPath path)
        {
            _inner.DeleteElement(path);
        }

        public void DeleteMultiDbTask(long multiDbTaskId)
        {
            _inner.DeleteMultiDbTask(multiDbTaskId);
        }

        public void DeleteSchedule(long scheduleId)
        {
            _inner.DeleteSchedule(scheduleId);
        }

        public void DeleteSingleFilter(long profileId)
        {
            _inner.DeleteSingleFilter(profileId);
        }

        public void DeleteSingleSchedule(ScheduleData scheduleData)
        {
            _inner.DeleteSingleSchedule(scheduleData);
        }

        public void DeleteSingleSnapshot(SnapshotData snapshot)
        {
            _inner.DeleteSingleSnapshot(snapshot);
        }

        public void DeleteSingleWorkingCopy(WorkingCopyData workingCopy)
        {
            _inner.DeleteSingleWorkingCopy(workingCopy);
        }

        public void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage)
        {
            _inner.DeleteSnapshotUsage(snapshotUsage);
        }

        public void DeleteTrigger(long triggerId)
        {
            _inner.DeleteTrigger(triggerId);
        }

        /// <summary>
        /// Disposes only the store held now, since stores replaced earlier were already disposed by
        /// Refresh. _inner keeps its reference after this call, and the factory is not invoked.
        /// </summary>
        public void Dispose()
        {
            _inner.Dispose();
        }

        public long EditSchedule(CoreStructure.TaskScheduler.Schedule schedule)
        {
            return _inner.EditSchedule(schedule);
        }

        public bool FileExistsInDatabase(IBardLocalPath path)
        {
            return _inner.FileExistsInDatabase(path);
        }

        public bool FileExistsInDatabase(IBardVisualRemotePath path)
        {
            return _inner.FileExistsInDatabase(path);
        }


        public void FindAndFixSpecialSchedulesAmongNormal()
        {
            _inner.FindAndFixSpecialSchedulesAmongNormal();
        }

        /// <summary>
        /// The local-path and remote-path lookups are separate overloads here too. The compiler
        /// picks among them by the argument's static type, and each one calls the inner overload
        /// with the same parameter type.
        /// </summary>
        public BaseStructures.ISynchronizationRoot FindParentRootNodeByLocalPath(IBardLocalPath localPath)
        {
            return _inner.FindParentRootNodeByLocalPath(localPath);
        }

        public BaseStructures.ISynchronizationRoot FindParentRootNodeByRemotePath(IBardVisualRemotePath remotePath)
        {
            return _inner.FindParentRootNodeByRemotePath(remotePath);
        }

        public bool FolderExistsInDatabase(IBardLocalPath path)
        {
            return _inner.FolderExistsInDatabase(path);
        }

        public bool FolderExistsInDatabase(IBardVisualRemotePath path)
        {
            return _inner.FolderExistsInDatabase(path);
        }

        public ICollection<CredentialsData> GetAllCredentials()
        {
            return _inner.GetAllCredentials();
        }

        public ICollection<DeferredSynchronizationData> GetAllDeferredSynchronizations()
        {
            return _inner.GetAllDeferredSynchronizations();
        }

        /// <summary>
        /// The collection returned is the inner store's own reference, not a copy made by this
        /// wrapper. An empty or null result reaches the caller as the inner store produced it.
        /// </summary>
        public ICollection<BaseStructures.ISynchronizedElement> GetAllElementBelow(IBardLocalPath localPath)
        {
            return _inner.GetAllElementBelow(localPath);
        }

        public ICollection<BaseStructures.ISynchronizedElement> GetAllElementBelow(IBardVisualRemotePath remotePath)
        {
            return _inner.GetAllElementBelow(remotePath);
        }

        public ICollection<BaseStructures.ISynchronizedFile> GetAllFilesDataByLocalPath(IBardLocalPath pathToParentDirectory)
        {
            return _inner.GetAllFilesDataByLocalPath(pathToParentDirectory);
        }

        public ICollection<BaseStructures.ISynchronizedFile> GetAllFilesDataByRemotePath(IBardVisualRemotePath remotePathToParentDirectory)
        {
            return _inner.GetAllFilesDataByRemotePath(remotePathToParentDirectory);
        }

        public ProfiledItemsCollection<CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements.FilterData> GetAllFilters()
        {
            return _inner.GetAllFilters();
        }

        public ICollection<BaseStructures.ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath)
        {
            return _inner.GetAllFoldersBelow(localPath);
        }

        public ICollection<BaseStructures.ISynchronizedFolder> GetAllFoldersByStatus(BaseStructures.SynchronizationStatus status)
        {
            return _inner.GetAllFoldersByStatus(status);
        }

        public ICollection<BaseStructures.ISynchronizedFolder> GetAllFoldersDataByLocalPath(IBardLocalPath pathToParentDirectory)
        {
            return _inner.GetAllFoldersDataByLocalPath(pathToParentDirectory);
        }

        /// <summary>
        /// Returns the List instance from the inner store. Any changes a caller makes to it are
        /// neither seen nor undone by this wrapper.
        /// </summary>
        public List<BackupTasks> GetAllLocalTasks()
        {
            return _inner.GetAllLocalTasks();
        }

        public IEnumerable<CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence> GetAllNewestBackupOccurences()
        {
            return _inner.GetAllNewestBackupOccurences();
        }

        public ProfiledItemsCollection<CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements.ScheduleData> GetAllSchedules()
        {
            return _inner.GetAllSchedules();
        }

        public ICollection<SnapshotData> GetAllSnapshots()
        {
            return _inner.GetAllSnapshots();
        }

        public ICollection<SnapshotUsageData> GetAllSnapshotUsages()
        {
            return _inner.GetAllSnapshotUsages();
        }

        public ICollection<USNJournalTrackingData> GetAllUSNTrackingData()
        {
            return _inner.GetAllUSNTrackingData();
        }

        public ICollection<WorkingCopyData> GetAllWorkingCopies()
        {
            return _inner.GetAllWorkingCopies();
        }

        public IEnumerable<CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence> GetBackupHistoryByBackupId(long backupId)
        {
            return _inner.GetBackupHistoryByBackupId(backupId);
        }

        public CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid)
        {
            return _inner.GetBackupOccurenceByTransferGroupGuid(guid);
        }

        public IEnumerable<CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence> GetBackupOccurencesByBackupId(long backupId)
        {
            return _inner.GetBackupOccurencesByBackupId(backupId);
        }

        public BackupTasks GetBackupTask(long localBackupId)
        {
            return _inner.GetBackupTask(localBackupId);
        }

        /// <summary>
        /// Takes no argument and returns IList, unlike GetDatabaseBackupsIds below, which takes a
        /// scheduleId and returns List. Each maps to its own inner member, so the near-identical
        /// names must not be swapped.
        /// </summary>
        public IList<long> GetDatabasesBackupIds()
        {
            return _inner.GetDatabasesBackupIds();
        }

        public List<long> GetDatabaseBackupsIds(long scheduleId)
        {
            return _inner.GetDatabaseBackupsIds(scheduleId);
        }

        /// <summary>
        /// The nullable id is passed back as is. This wrapper turns a null into neither an
        /// exception nor a fallback value, and the same holds for the three default-schedule
        /// getters that follow.
        /// </summary>
        public long? GetDefaultIdForFilters()
        {
            return _inner.GetDefaultIdForFilters();
        }

        public long? GetDefaultScheduleDatabasesId()
        {
            return _inner.GetDefaultScheduleDatabasesId();
        }

        public long? GetDefaultScheduleFilesId()
        {
            return _inner.GetDefaultScheduleFilesId();
        }

        public long? GetDefaultScheduleWeeklyId()
        {
            return _inner.GetDefaultScheduleWeeklyId();
        }

        /// <summary>
        /// Returns a nullable id straight from the inner store. Unlike GetElementDataByLocalPath
        /// below, this overload gives back only the id and not the element object.
        /// </summary>
        public long? GetElementByLocalPath(IBardLocalPath localPath)
        {
            return _inner.GetElementByLocalPath(localPath);
        }

        /// <summary>
        /// The mutable element returned belongs to the store that was in _inner at call time.
        /// Changes made to it after a Refresh go to an object owned by the store Refresh disposed.
        /// </summary>
        public IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath)
        {
            return _inner.GetElementDataByLocalPath(localPath);
        }

        public IMutableSynchronizedElement GetElementDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            return _inner.GetElementDataByRemotePath(remotePath);
        }

        public BaseStructures.ISynchronizedFile GetFileDataByLocalPath(IBardLocalPath pathToElement)
        {
            return _inner.GetFileDataByLocalPath(pathToElement);
        }

        public BaseStructures.ISynchronizedFile GetFileDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            return _inner.GetFileDataByRemotePath(remotePath);
        }

        public BaseStructures.ISynchronizationRoot GetFilesBackup(long backupId)
        {
            return _inner.GetFilesBackup(backupId);
        }

        public ICollection<BaseStructures.ISynchronizationRoot> GetFilesBackups()
        {
            return _inner.GetFilesBackups();
        }

        public ICollection<BaseStructures.ISynchronizationRoot> GetFilesBackups(IEnumerable<long> ids)
        {
            return _inner.GetFilesBackups(ids);
        }

        /// <summary>
        /// The four GetFilter overloads select by database task, by root node, by id and by name.
        /// Each maps to the inner overload with the same parameter type, and overload choice is
        /// made at compile time from the argument's static type.
        /// </summary>
        public FilterData GetFilter(CoreStructure.FunctionalSubsystems.DatabaseBackup.IDatabaseServerTask rootNode)
        {
            return _inner.GetFilter(rootNode);
        }

        public FilterData GetFilter(BaseStructures.ISynchronizationRoot rootNode)
        {
            return _inner.GetFilter(rootNode);
        }

        public FilterData GetFilter(long filterId)
        {
            return _inner.GetFilter(filterId);
        }

        public FilterData GetFilter(string filterName)
        {
            return _inner.GetFilter(filterName);
        }

        public BaseStructures.ISynchronizedFolder GetFolderByRemoteId(long remoteId)
        {
            return _inner.GetFolderByRemoteId(remoteId);
        }

        public BaseStructures.ISynchronizedFolder GetFolderDataByLocalPath(IBardLocalPath pathToElement)
        {
            return _inner.GetFolderDataByLocalPath(pathToElement);
        }

        public BaseStructures.ISynchronizedFolder GetFolderDataByRemotePath(IBardVisualRemotePath remotePath)
        {
            return _inner.GetFolderDataByRemotePath(remotePath);
        }

        public ICollection<BaseStructures.ISynchronizedElement> GetModifiedElementBelow(IBardLocalPath localPath)
        {
            return _inner.GetModifiedElementBelow(localPath);
        }

        public ICollection<BaseStructures.ISynchronizedElement> GetModifiedElementBelow(IBardVisualRemotePath remotePath)
        {
            return _inner.GetModifiedElementBelow(remotePath);
        }

        public MultiDbTask GetMultiDbTaskBybackupTaskRemoteId(long backupTaskRemoteId)
        {
            return _inner.GetMultiDbTaskBybackupTaskRemoteId(backupTaskRemoteId);
        }

        public MultiDbTask GetMultiDbTaskByLocalId(long localId)
        {
            return _inner.GetMultiDbTaskByLocalId(localId);
        }

        public IList<MultiDbTask> GetMultiDbTaskForScheduleId(long scheduleId)
        {
            return _inner.GetMultiDbTaskForScheduleId(scheduleId);
        }

        public CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence GetNewestBackupOccurenceByTransferGroupId(long backupId)
        {
            return _inner.GetNewestBackupOccurenceByTransferGroupId(backupId);
        }

        public IEnumerable<CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence> GetNotCompletedBackupOccurences()
        {
            return _inner.GetNotCompletedBackupOccurences();
        }

        /// <summary>
        /// The rootNodePath string is forwarded without parsing or normalising. Any matching
        /// against stored paths is left entirely to the inner store.
        /// </summary>
        public long? GetPort(string rootNodePath)
        {
            return _inner.GetPort(rootNodePath);
        }

        public BaseStructures.ISynchronizationRoot GetRootNode(long rootNodeId)
        {
            return _inner.GetRootNode(rootNodeId);
        }

        public BaseStructures.ISynchronizationRoot GetRootNode(string localPath)
        {
            return _inner.GetRootNode(localPath);
        }

        public List<long> GetRootNodeIdsByScheduleId(long scheduleId)
        {
            return _inner.GetRootNodeIdsByScheduleId(scheduleId);
        }

        /// <summary>
        /// No member of this class catches anything, so exceptions thrown by the inner store,
        /// including the ones this method's inner counterpart raises, reach the caller unchanged.
        /// </summary>
        public BaseStructures.ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardLocalPath localPath)
        {
            return _inner.GetRootNodeWithExceptionThrowing(localPath);
        }

        public BaseStructures.ISynchronizationRoot GetRootNodeWithExceptionThrowing(IBardVisualRemotePath remotePath)
        {
            return _inner.GetRootNodeWithExceptionThrowing(remotePath);
        }

        public CoreStructure.TaskScheduler.Schedule GetSchedule(long scheduleId)
        {
            return _inner.GetSchedule(scheduleId);
        }

        public IScheduleDescriptor GetScheduleDescriptor(long scheduleId)
        {
            return _inner.GetScheduleDescriptor(scheduleId);
        }

        /// <summary>
        /// Returns a non-nullable long, so a trigger id that is not found has to be reported by the
        /// inner store itself. Whether that is an exception or a sentinel value, it passes through
        /// unchanged.
        /// </summary>
        public long GetScheduleIdByTriggerId(long triggerId)
        {
            return _inner.GetScheduleIdByTriggerId(triggerId);
        }

        public string GetScheduleName(long scheduleId)
        {
            return _inner.GetScheduleName(scheduleId);
        }

        /// <summary>
        /// The flag is forwarded as given. Whether true narrows the result is decided by the inner
        /// store, not here.
        /// </summary>
        public List<CoreStructure.TaskScheduler.Schedule> GetSchedules(bool onlyPreDefinedSchedules)
        {
            return _inner.GetSchedules(onlyPreDefinedSchedules);
        }

        public IScheduleDescriptor[] GetSchedulesDescriptors()
        {
            return _inner.GetSchedulesDescriptors();
        }

        public ICollection<BaseStructures.ISynchronizationRoot> GetSynchronizationRootChildren(IBardVisualRemotePath root)
        {
            return _inner.GetSynchronizationRootChildren(root);
        }

        public ICollection<BaseStructures.ISynchronizationRoot> GetSynchronizationRootElements()
        {
            return _inner.GetSynchronizationRootElements();
        }

        public CoreStructure.TaskScheduler.Trigger GetTriggerById(long triggerId)
        {
            return _inner.GetTriggerById(triggerId);
        }

        public long[] GetTriggerIdsForSchedule(long scheduleId)
        {
            return _inner.GetTriggerIdsForSchedule(scheduleId);
        }

        public List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId)
        {
            return _inner.GetAllTriggersByScheduleId(scheduleId);
        }

        public ICollection<BaseStructures.ISynchronizationRoot> GetTwoWaySynchronizationRootElements()
        {
            return _inner.GetTwoWaySynchronizationRootElements();
        }

        public CredentialsData InsertCredentials(CredentialsData data)
        {
            return _inner.InsertCredentials(data);
        }

        /// <summary>
        /// The seven arguments are forwarded in the same order. Here guid is a string, while
        /// GetBackupOccurenceByTransferGroupGuid takes a System.Guid, so callers move between the
        /// two forms themselves.
        /// </summary>
        public void InsertOrUpdateBackupOccurence(CoreStructure.TransferTasksManagement.TransferGroupStatus status, CoreStructure.TransferTasksManagement.TransferGroupOutcome outcome, string guid, long backupId, CoreStructure.TransferTasksManagement.TransferGroupType type, CoreStructure.TransferTasksManagement.TransferGroupDetailedStatus detailedStatus, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId)
        {
            _inner.InsertOrUpdateBackupOccurence(status, outcome, guid, backupId, type, detailedStatus, multiDbTaskRemoteId);
        }

        public long InsertOrUpdateSchedule(CoreStructure.TaskScheduler.Schedule schedule)
        {
            return _inner.InsertOrUpdateSchedule(schedule);
        }

        public bool IsIgnored(IBardLocalPath localPath)
        {
            return _inner.IsIgnored(localPath);
        }

        public bool IsSynchronized(IBardLocalPath localPath)
        {
            return _inner.IsSynchronized(localPath);
        }

        public bool IsSynchronized(IBardVisualRemotePath remotePath)
        {
            return _inner.IsSynchronized(remotePath);
        }

        public void RemoveBackupOccurences(long backupId)
        {
            _inner.RemoveBackupOccurences(backupId);
        }

        public void RemoveDbBackup(long id)
        {
            _inner.RemoveDbBackup(id);
        }

        public void RemoveFromSynchronization(IBardLocalPath localPath)
        {
            _inner.RemoveFromSynchronization(localPath);
        }

        public void RemoveFromSynchronization(IBardVisualRemotePath remotePath)
        {
            _inner.RemoveFromSynchronization(remotePath);
        }

        public void RemoveOldBackupOccurences()
        {
            _inner.RemoveOldBackupOccurences();
        }

        public void RenameSynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath, IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath)
        {
            _inner.RenameSynchronizedElement(oldRemotePath, newRemotePath, oldLocalPath, newLocalPath);
        }

        public void RenameUnsynchronizedElement(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath)
        {
            _inner.RenameUnsynchronizedElement(oldRemotePath, newRemotePath);
        }

        public void SetCompression(BaseStructures.ISynchronizationRoot root, bool compression)
        {
            _inner.SetCompression(root, compression);
        }

        public void SetFilter(BaseStructures.ISynchronizationRoot root, long filterID)
        {
            _inner.SetFilter(root, filterID);
        }

        public void SetMinimalModificationDateForElementAndChildren(IBardVisualRemotePath remotePath)
        {
            _inner.SetMinimalModificationDateForElementAndChildren(remotePath);
        }

        public void SetSchedule(BaseStructures.ISynchronizationRoot root, long scheduleId)
        {
            _inner.SetSchedule(root, scheduleId);
        }

        public void SetScheduleToNonDefault(string type)
        {
            _inner.SetScheduleToNonDefault(type);
        }

        public bool TriggerExists(long triggerId)
        {
            return _inner.TriggerExists(triggerId);
        }

        /// <summary>
        /// The out value is whatever the inner store assigns. C# requires that method to assign it
        /// on every normal return, so element is set even when false is returned, though it may be
        /// null.
        /// </summary>
        public bool TryGetElementDataByLocalPath(IBardLocalPath localPath, out BaseStructures.ISynchronizedElement element)
        {
            return _inner.TryGetElementDataByLocalPath(localPath, out element);
        }

        public bool TryGetElementDataByRemotePath(IBardVisualRemotePath remotePath, out BaseStructures.ISynchronizedElement element)
        {
            return _inner.TryGetElementDataByRemotePath(remotePath, out element);
        }

        /// <summary>
        /// Same out pass-through as the TryGet methods above. The bool and rootNode both come from
        /// the same inner call, so they always describe the same store.
        /// </summary>
        public bool TryToGetRootNode(IBardLocalPath localPath, out BaseStructures.ISynchronizationRoot rootNode)
        {
            return _inner.TryToGetRootNode(localPath, out rootNode);
        }

        public bool TryToGetRootNode(IBardVisualRemotePath remotePath, out BaseStructures.ISynchronizationRoot rootNode)
        {
            return _inner.TryToGetRootNode(remotePath, out rootNode);
        }

        public void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, BaseStructures.LastTransferStatus transferStatus, DateTime modificationTime)
        {
            _inner.TurnOnSynchronizationOnIgnoredElement(path, transferStatus, modificationTime);
        }

        public void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag)
        {
            _inner.UpdateActiveSyncFlag(localPath, activeSyncFlag);
        }

        public void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter)
        {
            _inner.UpdateBackupCounter(targetRemotePath, backupCounter);
        }

        /// <summary>
        /// Like InsertOrUpdateBackupOccurence, this takes the transfer group key as a string, and
        /// it passes the occurrence object on by reference.
        /// </summary>
        public void UpdateBackupOccurence(string guid, CoreStructure.FunctionalSubsystems.DatabaseBackup.IBackupOccurence backupOccurence)
        {
            _inner.UpdateBackupOccurence(guid, backupOccurence);
        }

        public void UpdateCredentials(CredentialsData data)
        {
            _inner.UpdateCredentials(data);
        }

        public void UpdateCredentialsId(BaseStructures.ISynchronizationRoot root, int? credentialsID)
        {
            _inner.UpdateCredentialsId(root, credentialsID);
        }

        public void UpdateDatabaseId(IBardLocalPath localPath, long? dbId)
        {
            _inner.UpdateDatabaseId(localPath, dbId);
        }

        public void UpdateDatabaseId(IBardVisualRemotePath remotePath, long? dbId)
        {
            _inner.UpdateDatabaseId(remotePath, dbId);
        }

        /// <summary>
        /// The whole id list and the schedule id go to the inner store in one call. This wrapper
        /// does not loop over the list, so the inner store receives it empty or with duplicates
        /// exactly as given.
        /// </summary>
        public void UpdateDatabaseTaskSchedule(IList<long> taskRemoteId, long scheduleId)
        {
            _inner.UpdateDatabaseTaskSchedule(taskRemoteId, scheduleId);
        }

        public void UpdateFileTasksSchedule(IList<long> taskRemoteId, long scheduleId)
        {
            _inner.UpdateFileTasksSchedule(taskRemoteId, scheduleId);
        }

        public void UpdateFilter(FilterData filterToSave)
        {
            _inner.UpdateFilter(filterToSave);
        }

        public void UpdateForceHashsum(BaseStructures.ISynchronizationRoot root, bool forceHashsum)
        {
            _inner.UpdateForceHashsum(root, forceHashsum);
        }

        public void UpdateForceVSS(BaseStructures.ISynchronizationRoot root, bool forceVSS)
        {
            _inner.UpdateForceVSS(root, forceVSS);
        }

        /// <summary>
        /// Uses the general IBardPath like DeleteElement and UpdateRevision. The hashsum string is
        /// passed on without checking its format or emptiness.
        /// </summary>
        public void UpdateHashsum(IBardPath path, string hashsum)
        {
            _inner.UpdateHashsum(path, hashsum);
        }

        public void UpdateModificationDateByLocalPath(IBardLocalPath localPath, DateTime date)
        {
            _inner.UpdateModificationDateByLocalPath(localPath, date);
        }

        public void UpdateModificationDateByRemotePath(IBardVisualRemotePath remotePath, DateTime date)
        {
            _inner.UpdateModificationDateByRemotePath(remotePath, date);
        }

        public void UpdateMultiDbTask(Models.MultiDbTask multiDbTask)
        {
            _inner.UpdateMultiDbTask(multiDbTask);
        }

        public void UpdateRevision(IBardPath path, long revision)
        {
            _inner.UpdateRevision(path, revision);
        }

        public void UpdateSubtreeRemotePaths(IBardVisualRemotePath oldRemotePath, IBardVisualRemotePath newRemotePath)
        {
            _inner.UpdateSubtreeRemotePaths(oldRemotePath, newRemotePath);
        }

        public void UpdateTaskDatabaseId(BaseStructures.ISynchronizationRoot root, long? databaseID)
        {
            _inner.UpdateTaskDatabaseId(root, databaseID);
        }

        /// <summary>
        /// The value goes to the inner overload that takes a local path, exactly as given.
        /// </summary>
        public void UpdateTransferStatusByLocalPath(IBardLocalPath localPath, BaseStructures.LastTransferStatus transferStatus)
        {
            _inner.UpdateTransferStatusByLocalPath(localPath, transferStatus);
        }

        public void UpdateTransferStatusByRemotePath(IBardVisualRemotePath remotePath, BaseStructures.LastTransferStatus transferStatus)
        {
            _inner.UpdateTransferStatusByRemotePath(remotePath, transferStatus);
        }

        /// <summary>
        /// This overload shares its name with the single-path version above. Passing a
        /// List&lt;NonRootElement&gt; selects it, and the whole list goes to the inner store in one
        /// call.
        /// </summary>
        public void UpdateTransferStatusByLocalPath(List<NonRootElement> elementsToUpdate)
        {
            _inner.UpdateTransferStatusByLocalPath(elementsToUpdate);
        }

        public void UpdateUSNTrackingData(USNJournalTrackingData trackingData)
        {
            _inner.UpdateUSNTrackingData(trackingData);
        }

        public void UpdateWorkingCopy(WorkingCopyData workingCopy)
        {
            _inner.UpdateWorkingCopy(workingCopy);
        }

        /// <summary>
        /// The MultiDbTaskOccurrenceIdentity returned here is the type that
        /// InsertOrUpdateBackupOccurence takes as its last argument. The value is passed back
        /// exactly as the inner store creates it.
        /// </summary>
        public MultiDbTaskOccurrenceIdentity AddMultiDbTaskOcurrence(Models.MultiDbTask multiDbTask)
        {
            return _inner.AddMultiDbTaskOcurrence(multiDbTask);
        }

        /// <summary>
        /// AddFileSchedule, like UpdateFileSchedule below, returns the long the inner store
        /// produces. The wrapper passes it back without inspection.
        /// </summary>
        public long AddFileSchedule(FileSchedule schedule)
        {
            return _inner.AddFileSchedule(schedule);
        }

        public FileSchedule GetFileSchedule(long scheduleId)
        {
            return _inner.GetFileSchedule(scheduleId);
        }

        public long UpdateFileSchedule(FileSchedule schedule)
        {
            return _inner.UpdateFileSchedule(schedule);
        }

        public void DeleteFileSchedule(long scheduleId)
        {
            _inner.DeleteFileSchedule(scheduleId);
        }

        public List<FileSchedule> GetFileSchedules()
        {
            return _inner.GetFileSchedules();
        }

        /// <summary>
        /// The database-schedule members mirror the file-schedule ones above: add and update return
        /// a long from the inner store, and delete takes only the id.
        /// </summary>
        public long AddDbSchedule(DatabaseSchedule schedule)
        {
            return _inner.AddDbSchedule(schedule);
        }

        public long UpdateDbSchedule(DatabaseSchedule schedule)
        {
            return _inner.UpdateDbSchedule(schedule);
        }

        public void DeleteDbSchedule(long scheduleId)
        {
            _inner.DeleteDbSchedule(scheduleId);
        }

        public DatabaseSchedule GetDbSchedule(long scheduleId)
        {
            return _inner.GetDbSchedule(scheduleId);
        }

        public List<DatabaseSchedule> GetDbSchedules()
        {
            return _inner.GetDbSchedules();
        }

        /// <summary>
        /// Maps a Guid to a non-nullable long. An unknown Guid is handled however the inner store
        /// handles it, because this wrapper adds no lookup or fallback of its own.
        /// </summary>
        public long GetLocalIdByApiId(Guid apiId)
        {
            return _inner.GetLocalIdByApiId(apiId);
        }

        /// <summary>
        /// The filteredTasks list is forwarded as is. An empty or null list reaches the inner store
        /// unchanged, and its meaning is decided there.
        /// </summary>
        public IList<Models.MultiDbTask> GetAllMultiDbTasks(IList<long> filteredTasks)
        {
            return _inner.GetAllMultiDbTasks(filteredTasks);
        }

        /// <summary>
        /// The CRUD model goes to the inner store, and the MultiDbTask it returns comes back
        /// unchanged. This is the last forwarding member, and like all the others it reads _inner
        /// at call time.
        /// </summary>
        public Models.MultiDbTask InsertMultiDbTask(MultiDatabaseBackup.Impl.MultiDbTaskCRUDModel model)
        {
            return _inner.InsertMultiDbTask(model);
        }
    }
}
