/*
 * Keeps a registry of transfer groups and transfer task ids, plus per-root statistics of pending
 * tasks, shared across threads through one lock object. The create methods build the right
 * TransferGroup subclass, register it by Guid and hand this instance to it as its statistics
 * object. The Guid overloads return an already registered group instead of building a second one.
 * Start must run before any create or find call, since those check the started flag and throw
 * otherwise. Task creation and obsoletion maintain a root-to-minute index whose first key gives
 * the oldest pending task for a root. Every method that touches shared state takes
 * _statisticsBaseLock, which nested calls reacquire because C# locks are reentrant.
 */
using System;
using System.IO;
using CoreStructure;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using System.Collections.Generic;

using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.RemoteCommunication.Actions;
using Helpers;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using WebSocketCommunication.Dispatchers;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using TransferGroupsComponents;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;

using NLog;
using Unity;
using SynchDb;

namespace TransferGroupsComponents
{
    /// <summary>
    /// se encarga de proveer creadores de TransferGroup.
    /// 
    /// Esta clase esta diseñada para ser utilizada en varios theads.
    /// </summary>
    public class TransferTaskManagerStatistics : IUploadTasksStatistics
    {
        /// <summary>
        /// Gives code in this assembly the same monitor that guards every collection in this class.
        /// </summary>
        internal object Lock => _statisticsBaseLock;
        /// <summary>
        /// False until Start; read and written only under the lock, and checked by AssertStarted.
        /// </summary>
        bool _started;

        /// <summary>
        /// Returns the earliest creation minute of tasks pending under the root, or
        /// DateTime.MaxValue when the root is unknown or has no tasks. The SortedDictionary keeps
        /// keys in ascending order, so the first key is the oldest. Reads while holding the lock.
        /// </summary>
        public DateTime GetOldestTransferTask(string rootString)
        {
            lock (_statisticsBaseLock)
            {
            if (!_statisticsBase.ContainsKey(rootString))
                return DateTime.MaxValue;
            SortedDictionary<DateTime, HashSet<ITransferTask>> statisticsValue = _statisticsBase[rootString];
            DateTime minDate = DateTime.MaxValue;
            if (statisticsValue.Keys.Count > 0)
            {
                IEnumerator<DateTime> keysEnumerator = statisticsValue.Keys.GetEnumerator();
                keysEnumerator.MoveNext();
                minDate = keysEnumerator.Current;
            }
            return minDate;
            }
        }

        /// <summary>
        /// Handed on to the subclasses that use rsync and remote actions; the plain TransferGroup
        /// overloads do not use them.
        /// </summary>
        readonly IRSyncConnector _rsyncConnector;
        readonly IActionsAbstractFactory _factory;
        /// <summary>
        /// Taken from the user context's transfer logs directory and passed to each subclass group.
        /// </summary>
        readonly string _logPath;

        ILoggedUserContext _userContext;
        ISynchronizationDatabase _synchronizationDatabase;
        private readonly INonBlockindMessageDispatcher _messageDispatcher;
        protected readonly ILogger _logger;
        /// <summary>
        /// Passed to every group as its options provider; the constructor takes it from the Unity
        /// registration named NewEachTimeNoTransaction.
        /// </summary>
        readonly IDbOptionsProvider _newEachTimeDOP;
        public TransferTaskManagerStatistics(ILoggedUserContext userContext, IRSyncConnector rsyncConnector, IActionsAbstractFactory factory, ISynchronizationDatabase synchronizationDatabase, INonBlockindMessageDispatcher messageDispatcher, ILogger logger, [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider newEachTimeDOP)
        {
            _logger = logger;
            _newEachTimeDOP = newEachTimeDOP;
            _logPath = userContext.UserTransferLogsDir;
            _rsyncConnector = rsyncConnector;
            _factory = factory;
            _started = false;
            _userContext = userContext;
            _synchronizationDatabase = synchronizationDatabase;
            _messageDispatcher = messageDispatcher;
            // The logs directory is created up front if missing; CreateDirectory also creates any
            // missing parent directories.
            if (!Directory.Exists(_logPath))
            {
                Directory.CreateDirectory(_logPath);
            }
        }

        /// <summary>
        /// Pending-task index keyed by root path string, then by creation minute in ascending
        /// order, then by the set of tasks created in that minute. For example, tasks created at
        /// 10:42:05 and 10:42:50 under one root share the 10:42:00 bucket.
        /// </summary>
        readonly Dictionary<string, SortedDictionary<DateTime, HashSet<ITransferTask>>> _statisticsBase = new Dictionary<string, SortedDictionary<DateTime, HashSet<ITransferTask>>>();
        /// <summary>
        /// Registered groups keyed by TransferGroupId; the create methods add entries and
        /// RemoveTransferGroup deletes them.
        /// </summary>
        readonly Dictionary<Guid, TransferGroup> _transferGroups = new Dictionary<Guid, TransferGroup>();
        /// <summary>
        /// Task ids handed out by GenerateNewTaskGuid and not yet released.
        /// </summary>
        readonly HashSet<Guid> _reservedTaskGuids = new HashSet<Guid>();

        readonly object _statisticsBaseLock = new object();


        /// <summary>
        /// Drops seconds and smaller units so tasks are bucketed by minute, e.g. 10:42:59.900
        /// becomes 10:42:00; the result has DateTimeKind.Unspecified.
        /// </summary>
        private DateTime _RoundDateTime(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        }

        void AssertStarted()
        {
            lock (_statisticsBaseLock)
            {
                // Each create and find method calls this first, so they throw
                // InvalidOperationException until Start has run.
                if (!_started)
                    throw new InvalidOperationException("TransferTaskManagerStatistics not started.");
            }
        }

        public void Start()
        {
            lock (_statisticsBaseLock)
            {
                _started = true;
            }
        }

        public void EnsureStarted()
        {
            lock (_statisticsBaseLock)
            {
                // Calling this when already started changes nothing; Start reacquires the lock
                // already held here, which the reentrant monitor allows.
                if (!_started)
                {
                    Start();
                }
            }
        }

        /// <summary>
        /// nos asegura que solamente retornemos un Guid que no esté en uso por otro proceso.
        /// </summary>
		public Guid GenerateNewTaskGuid()
        {
            // Loops until the new Guid is absent from the reserved set, then reserves it. From
            // then on ExistsTransferId reports it and OnTransferTaskObsoletion acts on it, until
            // ReleaseTaskGuid runs.
            lock (_statisticsBaseLock)
            {
                Guid g = Guid.Empty;
                do
                {
                    g = Guid.NewGuid();
                } while (_reservedTaskGuids.Contains(g));
                _reservedTaskGuids.Add(g);
                return g;
            }

        }

        public void ReleaseTaskGuid(Guid guid)
        {
            lock (_statisticsBaseLock)
            {
                // Releasing an id that is not reserved does nothing.
                _reservedTaskGuids.Remove(guid);
            }
        }

        internal void RemoveTransferGroup(TransferGroup group)
        {
            lock (_statisticsBaseLock)
            {
                // Removing a group that is not registered does nothing.
                _transferGroups.Remove(group.TransferGroupId);
            }
        }

        private ITransferGroupLog CreateTransferLog(Guid _)
        {
            return null;
        }

        public ITransferGroup CreateTransferGroup(ISourceConnection sourceConnection, TransferGroupType transferGroupType)
        {
            lock (_statisticsBaseLock)
            {
                // Unlike the Guid overload, this always builds a new plain TransferGroup under a
                // fresh id and writes no BackupRecovered entry.
                AssertStarted();
                Guid futureGuid = GenerateNewGuid();
                TransferGroup res = new TransferGroup(_userContext, futureGuid, this, CreateTransferLog(futureGuid), sourceConnection, _synchronizationDatabase, backupId: null, logger: _userContext.GetLogger(), transferGroupType : transferGroupType, multiDbTaskOccurrenceIdentity: null, newEachTimeDOP : _newEachTimeDOP);
                _transferGroups.Add(futureGuid, res);
                // The outcome provider is the group's own FilesOutcomeProvider, set after
                // registration while the lock is still held.
                res.SetTransferProcessInformationOutcomeProvider(res.FilesOutcomeProvider);
                return res;
            }

        }


        public ITransferGroup CreateTransferGroup(Guid transferGroup, ISourceConnection sourceConnection)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                // An id that is already registered returns the existing group as is, whatever its
                // subclass, and writes no log entry.
                if (_transferGroups.ContainsKey(transferGroup))
                {
                    return _transferGroups[transferGroup];
                }
                TransferGroup res = new TransferGroup(_userContext, transferGroup, this, CreateTransferLog(transferGroup), sourceConnection, _synchronizationDatabase, backupId: null, logger: _userContext.GetLogger(), transferGroupType : TransferGroupType.FileBackup, multiDbTaskOccurrenceIdentity: null, newEachTimeDOP : _newEachTimeDOP);
                _transferGroups.Add(transferGroup, res);
                // Only a newly built group logs BackupRecovered, with its id as the detail.
                res.Log.Log(LogEventType.Message, "BackupRecovered", new TransferStartedDetail(transferGroup));
                return res;
            }
        }

        public ITransferGroup CreateDbTransferGroup(long backupId, ISourceConnection sourceConnection, CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> multiTaskStateChanged, IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                Guid futureGuid = GenerateNewGuid();
                // Delegates to the Guid overload while the lock is held; the id from
                // GenerateNewGuid is unregistered at that moment, so the overload builds a new
                // group instead of finding one.
                return CreateDbTransferGroup(futureGuid, backupId, sourceConnection, multiTaskStateChanged, informationWriter, multiDbTaskRemoteId);
            }
        }

        public ITransferGroup CreateFilesTransferGroup(long backupId, ISourceConnection sourceConnection, ProcessProgressActivitiesToolkit multiTaskStateChanged, MultiDbTaskOccurrenceIdentity multiTaskOccurrenceIdentity)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                Guid futureGuid = GenerateNewGuid();
                // Same pattern as the Db variant: a fresh unregistered id guarantees the Guid
                // overload builds and activates a new group.
                return CreateFilesTransferGroup(futureGuid, backupId, sourceConnection, multiTaskStateChanged, multiTaskOccurrenceIdentity);
            }
        }

        public ITransferGroup CreateTwoWaySynchronizationTransferGroup(long backupId, ISourceConnection connection)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                Guid futureGuid = GenerateNewGuid();
                return (TransferGroup)CreateTwoWaySynchronizationTransferGroup(futureGuid, backupId, connection);
            }
        }

        public ITransferGroup CreateTwoWaySynchronizationTransferGroup(Guid transferGroupGuid, long backupId, ISourceConnection sourceConnection)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                TransferGroup res;
                // Unlike the Db overload, both found and newly built groups get the outcome
                // provider reset and a BackupRecovered entry, so calling this twice with one id
                // logs twice.
                if (_transferGroups.ContainsKey(transferGroupGuid))
                {
                    res = _transferGroups[transferGroupGuid];
                }
                else
                {
                    res = new TwoWaySynchronizationTransferGroup(_userContext, transferGroupGuid, this, _logPath, backupId, CreateTransferLog(transferGroupGuid), sourceConnection, _rsyncConnector, _factory, _synchronizationDatabase, _userContext.GetLogger(), dbOptionsProvider : _newEachTimeDOP);
                    _transferGroups.Add(transferGroupGuid, res);
                }
                res.SetTransferProcessInformationOutcomeProvider(res.FilesOutcomeProvider);
                res.Log.Log(LogEventType.Message, "BackupRecovered", new TransferStartedDetail(transferGroupGuid));
                return res;
            }
        }

        public ITransferGroup CreateFilesTransferGroup(Guid transferGroupGuid, long backupId, ISourceConnection sourceConnection, ProcessProgressActivitiesToolkit activitiesToolkit, MultiDbTaskOccurrenceIdentity multiTaskOccurrenceIdentity)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                TransferGroup res;
                // A registered id returns the existing group even if it is another subclass; the
                // backupId, toolkit and identity arguments are then ignored.
                if (_transferGroups.ContainsKey(transferGroupGuid))
                {
                    res = _transferGroups[transferGroupGuid];
                }
                else
                {
                    res = new FilesBackupTransferGroup(_userContext, transferGroupGuid, this, _logPath, backupId, CreateTransferLog(transferGroupGuid), sourceConnection, _rsyncConnector, _factory, _synchronizationDatabase, _messageDispatcher, _userContext.GetLogger(), multiTaskOccurrenceIdentity, activitiesToolkit, dbOptionsProvider : _newEachTimeDOP);
                    // Activated only when newly built, and before registration, so a found group
                    // is returned without activation.
                    res.Activate();
                    _transferGroups.Add(transferGroupGuid, res);
                }
                // Runs for found and new groups alike, as does the BackupRecovered entry below.
                res.SetTransferProcessInformationOutcomeProvider(res.FilesOutcomeProvider);
                res.Log.Log(LogEventType.Message, "BackupRecovered", new TransferStartedDetail(transferGroupGuid));
                return res;
            }
        }

        public ITransferGroup CreateDbTransferGroup(Guid transferGroupGuid, long backupId, ISourceConnection sourceConnection, CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> multiTaskStateChanged, IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter, MultiDbTaskOccurrenceIdentity multiDbTaskremoteId)
        {
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                // A found group is returned untouched: no activation, no outcome provider and no
                // log entry.
                if (_transferGroups.ContainsKey(transferGroupGuid))
                {
                    return _transferGroups[transferGroupGuid];
                }
                var res = new DbTransferGroup(_userContext, transferGroupGuid, this, _logPath, backupId, CreateTransferLog(transferGroupGuid), sourceConnection, _rsyncConnector, _factory, _synchronizationDatabase, _userContext.GetLogger(), multiTaskStateChanged, multiDbTaskremoteId, dbOptionsProvider : _newEachTimeDOP);
                // A new DbTransferGroup is activated before it becomes visible in the registry.
                res.Activate();
                _transferGroups.Add(transferGroupGuid, res);
                return res;
            }
        }


        /// <summary>
        /// Nos aseguramos que no se genere un Guid de algun otro transferGroup en uso.
        /// </summary>
		private Guid GenerateNewGuid()
        {
            // Unlike GenerateNewTaskGuid, this checks only registered group ids and reserves
            // nothing. Uniqueness holds because every caller registers its group before releasing
            // the lock.
            lock (_statisticsBaseLock)
            {
                Guid g = Guid.Empty;
                do
                {
                    g = Guid.NewGuid();
                } while (_transferGroups.ContainsKey(g));
                return g;
            }
        }

        public void OnTransferTaskCreation(Guid taskGuid, ITransferTask transferTask, string rootString)
        {
            lock (_statisticsBaseLock)
            {
                // Adds the task under the root given by the caller and under its creation minute,
                // creating either bucket on first use; adding an equal task again leaves the set
                // unchanged. For example, a task created at 10:42:37 lands in the 10:42:00 bucket
                // of its root.
                if (!_statisticsBase.TryGetValue(rootString, out SortedDictionary<DateTime, HashSet<ITransferTask>> rootStatistics))
                {
                    rootStatistics = new SortedDictionary<DateTime, HashSet<ITransferTask>>();
                    _statisticsBase.Add(rootString, rootStatistics);
                }
                DateTime creationMinute = _RoundDateTime(transferTask.CreationDate);
                if (!rootStatistics.TryGetValue(creationMinute, out HashSet<ITransferTask> tasksCreatedOnMinute))
                {
                    tasksCreatedOnMinute = new HashSet<ITransferTask>();
                    rootStatistics.Add(creationMinute, tasksCreatedOnMinute);
                }
                tasksCreatedOnMinute.Add(transferTask);
            }
        }

        public void OnTransferTaskObsoletion(ITransferTask task)
        {
            lock (_statisticsBaseLock)
            {
                // This root comes from the task's LocalPath, not from a caller argument, so
                // removal finds the task only if it equals the string used at creation.
                var root = task.LocalPath.GetRoot().FullPath;
                // Tasks whose id is not currently reserved are ignored; so are unknown roots,
                // minutes or tasks below, each returning without change.
                if (!_reservedTaskGuids.Contains(task.Id))
                    return;

                if (!_statisticsBase.TryGetValue(root, out SortedDictionary<DateTime, HashSet<ITransferTask>> statisticsRoot))
                    return;

                var taskCreationMinute = _RoundDateTime(task.CreationDate);
                if (!statisticsRoot.TryGetValue(taskCreationMinute, out HashSet<ITransferTask> taskSet))
                    return;

                if (taskSet.Contains(task))
                {
                    taskSet.Remove(task);
                    // Empty minute buckets are removed so the first key seen by
                    // GetOldestTransferTask always belongs to a minute with pending tasks; the
                    // root entry itself is kept even when it is empty.
                    if (taskSet.Count == 0)
                    {
                        statisticsRoot.Remove(taskCreationMinute);
                    }
                }

            }
        }

        /// <summary>
        /// Handler registration and raising go through ThreadSafeEventWrapper rather than a plain
        /// event field.
        /// </summary>
        readonly ThreadSafeEventWrapper<EventArgs> _uploadSessionStopped = new ThreadSafeEventWrapper<EventArgs>();
        public event EventHandler<EventArgs> UploadSessionStopped
        {
            add
            {
                _uploadSessionStopped.AddHandler(value);
            }
            remove
            {
                _uploadSessionStopped.RemoveHandler(value);
            }
        }

        public void OnUploadSessionStopped()
        {
            // Raised with a new EventArgs and this instance as sender, without taking the
            // statistics lock.
            _uploadSessionStopped.Raise(this, new EventArgs());
        }

        public IDictionary<Guid, TransferGroup> GetAllTransferGroups()
        {
            lock (_statisticsBaseLock)
            {
                return _transferGroups;
            }
        }

        public bool ExistsTransferGroup(Guid guid)
        {
            lock (_statisticsBaseLock)
            {
                // Checks group ids only; task ids live in the separate reserved set.
                return _transferGroups.ContainsKey(guid);
            }
        }

        public bool ExistsTransferId(Guid guid)
        {
            lock (_statisticsBaseLock)
            {
                // Answers for task ids from GenerateNewTaskGuid, not for group ids.
                return _reservedTaskGuids.Contains(guid);
            }
        }

        public ITransferGroup FindFileTransferGroup(long fileId, out ITransferGroupPreparingHandle handle)
        {
            handle = null;
            lock (_statisticsBaseLock)
            {
                AssertStarted();
                // Scans every registered group and returns a FilesBackupTransferGroup whose
                // BackupId equals fileId and that is not obsoleted; other group types never match.
                // The handle is created only for that match and stays null when nothing is found.
                foreach (TransferGroup t in _transferGroups.Values)
                {
                    if (!(t is FilesBackupTransferGroup ft))
                        continue;
                    if (ft.BackupId == fileId && !ft.Obsoleted)
                    {
                        handle = ft.CreatePreparingHandle();
                        return ft;
                    }
                }
                return null;
            }
        }

        public ITransferGroup GetTransferGroup(Guid transferGroupId)
        {
            lock (_statisticsBaseLock)
            {
                if (_transferGroups.ContainsKey(transferGroupId))
                {
                    return _transferGroups[transferGroupId];
                }
                // Unknown ids throw TransferGroupNotFoundException instead of returning null,
                // unlike FindFileTransferGroup.
                throw new TransferGroupNotFoundException(transferGroupId);
            }
        }


    }
}
