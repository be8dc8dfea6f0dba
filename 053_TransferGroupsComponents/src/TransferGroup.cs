/*
 * Tracks a group of transfer tasks keyed by task id, adds up their byte totals into group
 * progress, and registers and unregisters each task with a shared statistics object while holding
 * that object's lock and then the group's own collections lock. Preparing handles keep the group
 * open. Once no handle and no task remains, CheckGroupObsoletion marks the group obsolete a single
 * time, raises GroupObsoleted, builds a summary, confirms it with retries, closes the state
 * manager and sets status Passed. The nested TransferGroupStateManager holds status, detailed
 * status and outcome; a change persists to the synchronization database and raises the group's
 * events, except when the type is Undefined. TransferProgressGroup adds a remote report session
 * and an optional timer, which starts on the first Transferring detailed status and is torn down
 * once the group is obsolete.
 */
using System;
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using CoreStructure.MultiDatabaseBackup;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.Events;
using Helpers;
using GarraNia.Paths;
using NLog;
using Polly;
using RSyncLib.DataPackages.InitTaskPackages.TransferProgress;
using SynchDb;
using WebSocketCommunication.Dispatchers;
namespace TransferGroupsComponents;

public class TransferGroup : ITransferGroup
{
    /// <summary>
    /// Becomes true at most once, inside CheckGroupObsoletion, and no shown code resets it, so the
    /// obsoletion sequence runs a single time per group.
    /// </summary>
    private bool _obsoleted;
    /// <summary>
    /// Shared statistics object whose Lock is always taken before _collectionsLock, in
    /// AddTransferTask, DeleteTransferTask and CheckGroupObsoletion alike.
    /// </summary>
    private readonly TransferTaskManagerStatistics Statistics;

    protected Guid _transferGroupId;
    /// <summary>
    /// Set on every AddTransferTask call, even for a duplicate id; after closing it decides whether
    /// the log file is removed.
    /// </summary>
    private bool _wasAnyFileAdded;
    /// <summary>
    /// Kept in a field so the same delegate instance can be unsubscribed from
    /// Statistics.UploadSessionStopped when the group becomes obsolete.
    /// </summary>
    private readonly EventHandler<EventArgs> _sessionStoppedHandler;
    protected readonly ILoggedUserContext _userContext;
    private readonly TransferGroupStateManager _stateManager;
    protected long _dbId;
    private bool _transferIsPaused;
    /// <summary>
    /// Read only when the group becomes obsolete, to supply the task counts and outcome of the
    /// summary.
    /// </summary>
    private ITransferGroupOutcomeProvider _outcomeProvider;
    protected readonly ILogger _logger;
    protected readonly TransferGroupType _transferGroupType;
    protected IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> _informationWriter;
    /// <summary>
    /// Handed to the state manager, which calls CreateOptions on it for each database write.
    /// </summary>
    protected readonly IDbOptionsProvider _newEachTimeDOP;
    /// <summary>
    /// Exposed through MultiTaskApiId and passed to CreateStateManager.
    /// </summary>
    protected readonly MultiDbTaskOccurrenceIdentity MultiDbTaskremoteId;

    public void SetTransferProcessInformationOutcomeProvider(ITransferGroupOutcomeProvider outcomeProvider) =>
        _outcomeProvider = outcomeProvider;
    

    /// <summary>
    /// Raised by the nested state manager after each persisted update, with the state manager as
    /// sender.
    /// </summary>
    public event EventHandler<TransferGroupStatusChangedEventArgs> TransferGroupStatusChanged;
    public event EventHandler<TransferGroupDetailedStatusChangedEventArgs> TransferDetailedStatusChanged;
    /// <summary>
    /// Raised from TaskUpdated each time a committed task reports progress.
    /// </summary>
    public event EventHandler<TransferProgressChangedEventArgs> TransferProgressChanged;

    private void RaiseTransferProgressChanged(TransferProgressChangedEventArgs e) =>
        TransferProgressChanged?.Invoke(this, e);

    /// <summary>
    /// While a handle is outstanding, WaitingForTasks stays true and CheckGroupObsoletion returns
    /// early, so the group cannot close before the handle is released.
    /// </summary>
    public ITransferGroupPreparingHandle CreatePreparingHandle()
    {
        lock (_collectionsLock)
        {
            ITransferGroupPreparingHandle handle = new TransferGroupPreparingHandle(this);

            _preparingHandles.Add(handle);
                
            return handle;
        }   
    }

    /// <summary>
    /// Goes through the state manager, so it persists and raises TransferGroupStatusChanged unless
    /// the type is Undefined.
    /// </summary>
    public void Activate() => _stateManager.Status = TransferGroupStatus.InProgress;


    /// <summary>
    /// Removing a handle that is not in the set changes nothing, but the obsoletion check still
    /// runs; releasing the last handle of an empty group makes it obsolete.
    /// </summary>
    public void ReleasePreparingHandle(ITransferGroupPreparingHandle handle)
    {
        lock (_collectionsLock)
        {
            _preparingHandles.Remove(handle);
        }
            
        CheckGroupObsoletion();
    }

    /// <summary>
    /// True while at least one preparing handle is outstanding.
    /// </summary>
    public bool WaitingForTasks => _preparingHandles.Count != 0;


    /// <summary>
    /// Tasks added by AddTransferTask, keyed by task Id; entries leave only through
    /// DeleteTransferTask.
    /// </summary>
    private readonly Dictionary<Guid, ITransferTask> _uploadTasks = new Dictionary<Guid, ITransferTask>();
    /// <summary>
    /// A set, so adding the same handle twice leaves a single entry.
    /// </summary>
    private readonly HashSet<ITransferGroupPreparingHandle> _preparingHandles = new HashSet<ITransferGroupPreparingHandle>();
    /// <summary>
    /// Guards both _uploadTasks and _preparingHandles.
    /// </summary>
    private readonly object _collectionsLock = new object();

    public bool WasAnyFileAdded => _wasAnyFileAdded;

    public TransferGroupDetailedStatus DetailedStatus
    {
        get => _stateManager.DetailedGroupStatus;
        set { _stateManager.DetailedGroupStatus = value; }
    }

    public bool Obsoleted => _obsoleted;

    public Guid TransferGroupId => _transferGroupId;

    public ITransferGroupLog Log { get; private set; }


    public ISourceConnection SourceConnection { get; set; }

    public TransferGroupOutcome Outcome => _stateManager.Outcome;

    /// <summary>
    /// Records per-file events, such as TransferEnqueued when a task is added.
    /// </summary>
    public TransferGroupOutcomeProvider FilesOutcomeProvider { get; } =
        new TransferGroupOutcomeProvider();

    public TransferGroupStatus Status => _stateManager.Status;

    /// <summary>
    /// The base class returns Undefined whatever transferGroupType the constructor received, so
    /// unless a subclass overrides this its state manager neither writes to the database nor raises
    /// status events.
    /// </summary>
    public virtual TransferGroupType TransferGroupType => TransferGroupType.Undefined;


    /// <summary>
    /// Zero when the constructor received no backup id.
    /// </summary>
    public long DbId => _dbId;

    /// <summary>
    /// Sum of the normalized creation sizes of added tasks; deleting a task does not reduce it.
    /// </summary>
    public long TransferGroupTotalBytes { get; private set; }

    /// <summary>
    /// Progress bytes of the most recently updated committed task; any task completion resets it to
    /// 0.
    /// </summary>
    public long CurrentTasksSentBytes { get; private set; }

    /// <summary>
    /// Grows by the full normalized size of each completed task.
    /// </summary>
    public long CompletedTasksSentBytes { get; private set; }

    /// <summary>
    /// Capped at the total: with total 1000, completed 800 and current 300, the result is 1000, not
    /// 1100.
    /// </summary>
    public long TransferGroupSentBytes =>
        CompletedTasksSentBytes + CurrentTasksSentBytes > TransferGroupTotalBytes ? 
            TransferGroupTotalBytes : 
            CompletedTasksSentBytes + CurrentTasksSentBytes;

    /// <summary>
    /// Set true by a Paused task update and false by a Committed one.
    /// </summary>
    public bool TransferIsPaused
    {
        get { return _transferIsPaused; }
        private set
        {
            if (_transferIsPaused == value) return;
            _transferIsPaused = value;
        }
    }

    /// <summary>
    /// Null when the group was created without an occurrence identity.
    /// </summary>
    public Guid? MultiTaskApiId => MultiDbTaskremoteId?.BackupTaskGuid;


    /// <summary>
    /// Backs GroupObsoleted, which CheckGroupObsoletion raises once per group with null event args.
    /// </summary>
    private readonly ThreadSafeEventWrapper<EventArgs> _groupObsoleted = new ThreadSafeEventWrapper<EventArgs>();

    public event EventHandler<EventArgs> GroupObsoleted
    {
        add => _groupObsoleted.AddHandler(value);
        remove => _groupObsoleted.RemoveHandler(value);
    }

    internal void OnGroupObsoleted(object sender, EventArgs args) => _groupObsoleted.Raise(sender, args);

        /// <summary>
        /// Log, _newEachTimeDOP and _dbId are assigned before the null check on statistics, which
        /// throws ArgumentNullException.
        /// </summary>
        public TransferGroup(
            ILoggedUserContext userContext,
            Guid transferGuid,
            TransferTaskManagerStatistics statistics,
            ITransferGroupLog log,
            ISourceConnection connection,
            ISynchronizationDatabase synchronizationDatabase,
            long? backupId,
            ILogger logger,
            TransferGroupType transferGroupType,
            MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceIdentity,
            IDbOptionsProvider newEachTimeDOP)
    {
        Log = new LocaLogfileTransferLog(userContext.GetLogger());
        _newEachTimeDOP = newEachTimeDOP;
        if (backupId.HasValue) _dbId = backupId.Value;

        _obsoleted = false;
        if (statistics == null)
        {
            throw new ArgumentNullException(nameof(statistics));
        }

        _transferGroupId = transferGuid;
        Statistics = statistics;
        SourceConnection = connection;
        _logger = logger;
        _transferGroupType = transferGroupType;
        _userContext = userContext;
        // Logs a UserCancelledTransfer warning when the statistics report a stopped upload
        // session; an exception from the log is caught and logged, so it does not propagate to the
        // event's raiser.
        _sessionStoppedHandler = (e, x) =>
        {
            try
            {
                Log.Log(
                    LogEventType.Warning,
                    "UserCancelledTransfer",
                    0
                    );
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        };
        Statistics.UploadSessionStopped += _sessionStoppedHandler;
        MultiDbTaskremoteId = multiDbTaskOccurrenceIdentity;
        // Created last, after every field it or an overriding factory may read; its constructor
        // subscribes to TransferGroupStatusChanged.
        _stateManager = CreateStateManager(synchronizationDatabase, MultiDbTaskremoteId);
    }

    /// <summary>
    /// Virtual so derived groups can supply a derived state manager; the base version does not pass
    /// identity on.
    /// </summary>
    protected virtual TransferGroupStateManager CreateStateManager(ISynchronizationDatabase synchronizationDatabase,
        MultiDbTaskOccurrenceIdentity identity)
            => new TransferGroupStateManager(
            this,
            synchronizationDatabase,
            _newEachTimeDOP);

    /// <summary>
    /// A task whose Id is already present only produces a warning and leaves the totals unchanged.
    /// </summary>
    public void AddTransferTask(ITransferTask task)
    {
        lock (Statistics.Lock)
        {
            lock (_collectionsLock)
                {
                _logger.Debug(
                    "{message}, {transferGroupId}, {taskId}, {localPath}, {direction}, {queueStatus}, {size}",
                    "Trying add transfer task to transfer group", _transferGroupId, task.Id, task.LocalPath,
                    task.Direction,
                    task.QueueStatus, task.Size);

                _wasAnyFileAdded = true;

                if (!_uploadTasks.ContainsKey(task.Id))
            {
                _uploadTasks.Add(task.Id, task);


                // These subscriptions feed task progress and completion into the byte counters;
                // DeleteTransferTask removes them.
                _uploadTasks[task.Id].Updated += TaskUpdated;
                _uploadTasks[task.Id].Completed += TaskCompleted;


                // A zero-size task counts as 1 byte, so the total is never zero once a task
                // exists, and the percentage division in TaskUpdated stays finite.
                TransferGroupTotalBytes += NormalizeTaskSize(task.SizeOnCreation);
                // Registers the task with the statistics, using the root of its local path.
                Statistics.OnTransferTaskCreation(task.Id, task, task.LocalPath.GetRoot().FullPath);
                    
                _logger.Trace("{message} {Path} {TransferEnqueued}", LogEventType.Message, task.LocalPath, "TransferEnqueued");
                // report
                FilesOutcomeProvider.SaveInformation(task.LocalPath, LogEventType.Message,
                    "TransferEnqueued");
            }
            else _logger.Warn("{message} {transferGroupId} {taskId}", "could not add transfer task as it was already added", _transferGroupId, task.Id);
        }
    }
}

    /// <summary>
    /// Only Committed and Paused updates matter. Committed moves the detailed status to
    /// Transferring, which persists only on an actual change. Progress is a percentage: progress 50
    /// of size 2000 gives current bytes 1000, and with 1000 completed out of a 4000 total, 2000
    /// bytes are sent, which is 50 percent.
    /// </summary>
    protected virtual void TaskUpdated(object sender, TransferTaskUpdatedEventArgs e)
    {
        if (e.Task.Status == TransferStatus.Committed)
        {
            _stateManager.DetailedGroupStatus = TransferGroupDetailedStatus.Transferring;
            TransferIsPaused = false;
            CurrentTasksSentBytes = (long)((e.Task.Progress * NormalizeTaskSize(e.Task.SizeOnCreation)) / 100.0);
            RaiseTransferProgressChanged(
                new TransferProgressChangedEventArgs(_transferGroupId, _dbId, TransferGroupTotalBytes,
                TransferGroupSentBytes,
                (float)(TransferGroupSentBytes / (float)TransferGroupTotalBytes * 100)));
        }
        else if(e.Task.Status == TransferStatus.Paused)
        {
            // Other statuses leave the pause flag and the counters untouched.
            TransferIsPaused = true;
        }
    }

    /// <summary>
    /// Credits the whole normalized size whatever the last progress was, then clears the current
    /// bytes so they are not counted twice.
    /// </summary>
    private void TaskCompleted(object sender, TransferTaskCompletedEventArgs e)
    {
        CompletedTasksSentBytes += NormalizeTaskSize(e.Task.SizeOnCreation);
        CurrentTasksSentBytes = 0;
    }

    /// <summary>
    /// Sizes of 0 or below become 1; for example, -5 gives 1 and 300 gives 300.
    /// </summary>
    private long NormalizeTaskSize(long taskSize) => (taskSize > 0 ? taskSize : 1);

    /// <summary>
    /// An unknown id does nothing but run the obsoletion check. Event handlers are detached before
    /// the task leaves the dictionary. The byte totals are not reduced. The check runs after both
    /// locks are released, and it takes them again itself.
    /// </summary>
    public void DeleteTransferTask(Guid transferId)
    {
        lock (Statistics.Lock)
        {
            lock (_collectionsLock)
            {
                if (_uploadTasks.ContainsKey(transferId))
                {
                    _logger.Debug(
                        "{message}, {transferGroupId}, {taskId}, {path}, {transferStatus}, {queueStatus},{progress}, {direction}, {creationDate}, {completionDate}",
                        "Try remove transfer task from TransferGroup", _transferGroupId, transferId,
                        _uploadTasks[transferId].LocalPath,
                        _uploadTasks[transferId].Status,
                        _uploadTasks[transferId].QueueStatus,
                        _uploadTasks[transferId].Progress, _uploadTasks[transferId].Direction,
                        _uploadTasks[transferId].CreationDate, _uploadTasks[transferId].CompletionDate);

                    _uploadTasks[transferId].Updated -= TaskUpdated;
                    _uploadTasks[transferId].Completed -= TaskCompleted;
                    Statistics.OnTransferTaskObsoletion(_uploadTasks[transferId]);
                    _uploadTasks.Remove(transferId);

                    Statistics.ReleaseTaskGuid(transferId);
                }
            }
        }
        CheckGroupObsoletion();
    }

    /// <summary>
    /// Persists only when the outcome is not None.
    /// </summary>
    public void SetOutcome(TransferGroupOutcome outcome) => _stateManager.Outcome = outcome;



    /// <summary>
    ///     Gets all the transfer tasks associated with this group.
    /// </summary>
    /// <returns>
    ///     An associative collection (<see cref="T:System.Collections.Generic.Dictionary`2" />) of <see cref="T:System.Guid" />
    ///     representing the ID of each
    ///     transfer task and
    ///     <see
    ///         cref="ITransferTask" />
    ///     representing the actual transfer task.
    /// </returns>
    public Dictionary<Guid, ITransferTask> GetAllTransferTask() => _uploadTasks;

    /// <summary>
    /// Decides under both locks and acts after releasing them. Outstanding handles return at once.
    /// An empty task set marks the group obsolete the first time and calls RemoveTransferGroup on
    /// every check. A non-empty set only logs.
    /// </summary>
    public virtual void CheckGroupObsoletion()
    {
        bool shouldRaiseObsolete = false;
        lock (Statistics.Lock)
        {
            lock (_collectionsLock)
            {
                _logger.Debug("{message} {transferGroupId}", "Checking group obsoletion", _transferGroupId);

                if (WaitingForTasks)
                {
                    _logger.Debug("{message}, {transferGroupId}", "Still waiting for incoming tasks",
                        _transferGroupId);
                    return;
                }

                if (_uploadTasks.Count == 0)
                {
                    if (!_obsoleted)
                    {
                        _obsoleted = true;
                        shouldRaiseObsolete = true;
                    }

                    Statistics.RemoveTransferGroup(this);
                }
                else
                {
                    _logger.Info("{message}, {transferGroupId}", "Still have some tasks", _transferGroupId);
                }
            }
        }

        // Runs outside the locks, so GroupObsoleted handlers and the confirmation retries do not
        // hold the statistics lock.
        if (shouldRaiseObsolete)
        {
            try
            {
                _logger.Debug("{message}, {transferGroupId}", "Transfer Group obsolleted", _transferGroupId);
                // Set to None before raising GroupObsoleted, so TransferProgressGroup's
                // detailed-status handler skips its act confirmation at this point.
                _stateManager.DetailedGroupStatus = TransferGroupDetailedStatus.None;
                OnGroupObsoleted(this, null);


                // A cancelled user token or an Error outcome forces the SSN outcome to Error;
                // otherwise the outcome provider decides.
                ITransferLogSummary summary =
                    new EmptyTransferLogSummary(
                        _outcomeProvider.TotalTasks,
                        _outcomeProvider.SuccessfullyEndedTasks,
                        _outcomeProvider.FailedTasks,
                        _outcomeProvider.SucceededWithWarningsTasks,
                        0,
                        0,
                        _userContext.UserAuthToken.Token.IsCancellationRequested || Outcome == TransferGroupOutcome.Error
                            ?
                            RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed.SSNOutcome.Error
                            : _outcomeProvider.GetOutcome());
                

                // Retries while the confirmation returns false, up to 5 retries 3 seconds apart,
                // so at most 6 calls and 15 seconds of waiting; a final false is returned, not
                // thrown. The base hook returns true, so it is called once.
                bool ssnConfirmation = Policy
                    .HandleResult<bool>(result => result == false)
                    .WaitAndRetry(5, attempt => TimeSpan.FromSeconds(3))
                    .Execute(() => OnReportSSNFulfillmentConfirmed(summary));

                
                // Turns the summary into the group outcome; an outcome already set to something
                // other than None is kept.
                _stateManager.Close(summary);
                Statistics.UploadSessionStopped -= _sessionStoppedHandler;
                Log?.Close();
                // Uses a non-short-circuit and; the log file is removed only when no task was ever
                // added and the confirmation succeeded.
                if (!_wasAnyFileAdded & ssnConfirmation)
                {
                    Log?.Remove(); // log logfile not used
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            finally
            {
                // The group is marked Passed even if summary building, confirmation or state
                // closing throws, so a failure here cannot leave the group open.
                _stateManager.Status = TransferGroupStatus.Passed;
            }
        }
    }

    /// <summary>
    /// Base hook that always reports success; TransferProgressGroup calls it for each detailed
    /// status except None.
    /// </summary>
    public virtual bool OnReportSSNActConfirmed()
    {
        return true;
    }
    /// <summary>
    /// Base hook that always reports success, so the retry policy above stops after its first call.
    /// </summary>
    public virtual bool OnReportSSNFulfillmentConfirmed(ITransferLogSummary summary)
    {
        return true;
    }

    /// <summary>
    /// Nested inside TransferGroup, so it can invoke the group's events directly.
    /// </summary>
    public class TransferGroupStateManager
    {
        private TransferGroupStatus _status;
        private TransferGroupOutcome _outcome;
        protected readonly TransferGroup _transferGroup;
        protected readonly ISynchronizationDatabase _synchronizationDatabase;
        protected readonly IDbOptionsProvider _dbOptionsProvider;

        /// <summary>
        /// Subscribes to the group's own status event so that it can unsubscribe once the group
        /// reaches Passed.
        /// </summary>
        public TransferGroupStateManager(
            TransferGroup transferGroup,
            ISynchronizationDatabase synchronizationDatabase,
            IDbOptionsProvider dbOptionsProvider,
            MultiDbTaskOccurrenceIdentity identity = null)
        {
            // Stays null when created through the base CreateStateManager.
            MultiDbTaskLocalId = identity;
            _transferGroup = transferGroup;
            _transferGroup.TransferGroupStatusChanged += OnTransferGroupStatusChanged;
            _synchronizationDatabase = synchronizationDatabase;
            _dbOptionsProvider = dbOptionsProvider;
            // Outcome None is stored without a database write.
            Outcome = TransferGroupOutcome.None;
            DetailedGroupStatus = TransferGroupDetailedStatus.None;
        }

        public TransferGroupOutcome Outcome
        {
            get { return _outcome; }
            set
            {
                _outcome = value;
                // A None outcome is stored without persisting, so the constructor's initial
                // assignment writes nothing to the database.
                if (_outcome != TransferGroupOutcome.None)
                {
                    Update();
                }
            }
        }

        private TransferGroupDetailedStatus _detailedGroupStatus;

        /// <summary>
        /// Assigning the current value does nothing; a new value is persisted first, then
        /// TransferDetailedStatusChanged is raised.
        /// </summary>
        public TransferGroupDetailedStatus DetailedGroupStatus
        {
            get => _detailedGroupStatus;
            set
            {
                if (_detailedGroupStatus == value) return;
                
                _detailedGroupStatus = value;
                Update();
                UpdateDetailedStatus();
            }
        }

        protected readonly MultiDbTaskOccurrenceIdentity MultiDbTaskLocalId;

    /// <summary>
    /// Every assignment persists, even when the value is unchanged.
    /// </summary>
    public TransferGroupStatus Status
    {
        get { return _status; }
        set
        {
            _status = value;
                Update();
        }
    }

    /// <summary>
    /// Writes status, outcome, group id as a string, DbId, type and detailed status in one call,
    /// then raises TransferGroupStatusChanged; for an Undefined group it does nothing.
    /// </summary>
    protected virtual void Update()
    {
        if (_transferGroup.TransferGroupType != TransferGroupType.Undefined)
        {
                _synchronizationDatabase.InsertOrUpdateBackupOccurence(
                    Status,
                    Outcome,
                    _transferGroup.TransferGroupId.ToString(),
                    _transferGroup.DbId,
                    _transferGroup.TransferGroupType,
                    DetailedGroupStatus,
                    null,
                    _dbOptionsProvider.CreateOptions());
                RaiseTransferGroupStatusChanged(new TransferGroupStatusChangedEventArgs(_transferGroup.TransferGroupId,
                    _transferGroup.DbId,Status,
                    DetailedGroupStatus, Outcome));
        }
    }

    /// <summary>
    /// Raises TransferDetailedStatusChanged only for groups whose type is not Undefined.
    /// </summary>
    private void UpdateDetailedStatus()
    {
        if (_transferGroup.TransferGroupType != TransferGroupType.Undefined)
            RaiseTransferDetailsStatusChanged(new TransferGroupDetailedStatusChangedEventArgs(_detailedGroupStatus));
    }

    /// <summary>
    /// For example, 3 succeeded and 1 failed give Warning, 0 succeeded and 1 failed give Error,
    /// only warnings give Warning, and all-zero counts give Success.
    /// </summary>
    private TransferGroupOutcome TranslateLogSummary(ITransferLogSummary summary)
    {
        if (summary == null || _transferGroup._userContext.UserAuthToken.Token.IsCancellationRequested)
        {
            return TransferGroupOutcome.Error;
        }

        // If parent transfer was closed as failed, do not override the outcome.
        if (Outcome != TransferGroupOutcome.None)
        {
            return Outcome;
        }

        // Any failure-type count mixed with at least one success gives Warning;
        // failures with no successes fall through to Error.
        if ((summary.Unspecified != 0 || summary.Failed != 0 || summary.Errors != 0) &&
            summary.Succeeded != 0)
        {
            return TransferGroupOutcome.Warning;
        }

        if (summary.Unspecified != 0 ||
            summary.Failed != 0 ||
            summary.Errors != 0)
        {
            return TransferGroupOutcome.Error;
        }

        if (summary.Warnings != 0)
        {
            return TransferGroupOutcome.Warning;

        }
        return TransferGroupOutcome.Success;
    }

    /// <summary>
    /// Because it listens to the event that Update raises, it sees its own Passed write and
    /// detaches itself at that point.
    /// </summary>
    private void OnTransferGroupStatusChanged(object sender, TransferGroupStatusChangedEventArgs args)
    {
        if (args.Status == TransferGroupStatus.Passed && _transferGroup.TransferGroupType != TransferGroupType.Undefined)
        {
            _transferGroup.TransferGroupStatusChanged -= OnTransferGroupStatusChanged;
        }
    }

    /// <summary>
    /// The sender is the state manager, not the group.
    /// </summary>
    protected void RaiseTransferGroupStatusChanged(TransferGroupStatusChangedEventArgs e) => _transferGroup.TransferGroupStatusChanged?.Invoke(this, e);
    private void RaiseTransferDetailsStatusChanged(TransferGroupDetailedStatusChangedEventArgs e) => _transferGroup.TransferDetailedStatusChanged?.Invoke(this, e);

    /// <summary>
    /// A null summary or a cancelled user token closes the group as Error.
    /// </summary>
    public void Close(ITransferLogSummary summary) => Outcome = TranslateLogSummary(summary);

    }

    /// <summary>
    /// Returns the group id as its string form.
    /// </summary>
    public override string ToString() => _transferGroupId.ToString();


    #region Files log

    /// <summary>
    /// Virtual pass-through to FilesOutcomeProvider, so derived groups can intercept per-file
    /// events.
    /// </summary>
    public virtual void SaveInformation(IBardLocalPath filePath, LogEventType eventType, string eventId) =>
        FilesOutcomeProvider.SaveInformation(filePath, eventType, eventId);
    #endregion

    #region Transfer information on wiaw
    /// <summary>
    /// Only stores the writer in _informationWriter.
    /// </summary>
    public void SetInformationWriter(IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> writer) =>
        _informationWriter = writer;

    /// <summary>
    /// The base implementation only logs a warning; a derived group must override it to send
    /// anything.
    /// </summary>
    public virtual void SendTransferInfo(ITransferInfo info) => 
        _logger.Warn("{message}", "SendTransferInfo called on TransferGroup instance");

    /// <summary>
    /// Like SendTransferInfo, the base version only logs a warning.
    /// </summary>
    public virtual void SendTransferInfoWithIssueReason(
        IssueReason issueReason,
        IssueType issueType,
        ITransferTask transferTask = null)
    => _logger.Warn("{message}", "SetActionOutcomeAndSendTransferInfo called on TransferGroup instance");
    #endregion
}

/// <summary>
/// Adds a remote report session and a periodic progress timer to the base group and tears both down
/// when the group becomes obsolete.
/// </summary>
public class TransferProgressGroup : TransferGroup
{
    protected readonly CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> _multiTaskStateManager;
    private IRemoteActionSession _session;
    /// <summary>
    /// Created only when the remote side returns a positive interval.
    /// </summary>
    private System.Timers.Timer _progressTimer;
    /// <summary>
    /// Set after the first interval request whatever the result, so the request is made once.
    /// </summary>
    private bool _progressTimerInitialized;

    public long BackupId { get; }
    public IRSyncConnector RsyncConnector { get; }
    public IActionsAbstractFactory ActionsFactory { get; }

    /// <summary>
    /// Recreates the session lazily when none exists or the current one is Disconnected;
    /// GetProgressInterval reads it under SessionLock.
    /// </summary>
    public IRemoteActionSession Session
    {
        get
        {
            // A new report session is created whenever none exists or the current one's connection
            // state is Disconnected; callers should hold SessionLock.
            if (_session == null || (_session != null && _session.ConnectionState == ConnectionState.Disconnected))
                _session = RsyncConnector.CreateReportProgressSession();
            return _session;
        }
    }

    /// <summary>
    /// Serializes the request and reply in GetProgressInterval and the shutdown in StopSession.
    /// </summary>
    public object SessionLock { get; } = new object();

    /// <summary>
    /// Subscribes its own handlers to the base status events; CheckGroupObsoletion removes them
    /// once the group is obsolete.
    /// </summary>
    internal TransferProgressGroup(
        ILoggedUserContext userContext,
        Guid transferGroupId,
        TransferTaskManagerStatistics statistics,
        string logPath,
        long backupId,
        ITransferGroupLog log,
        ISourceConnection connection,
        IRSyncConnector rsync,
        IActionsAbstractFactory actionsFactory,
        ISynchronizationDatabase synchronizationDatabase,
        ILogger logger,
        CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> multiTaskStateManager,
        INonBlockindMessageDispatcher messageDispatcher,
        TransferGroupType transferGroupType,
        MultiDbTaskOccurrenceIdentity multiDbTaskOcurrenceIdentity,
        IDbOptionsProvider dbOptionsProvider) : base(userContext, transferGroupId, statistics, log, connection,
        synchronizationDatabase, backupId,
        logger, transferGroupType, multiDbTaskOcurrenceIdentity, dbOptionsProvider)
    {
        _multiTaskStateManager = multiTaskStateManager;
        BackupId = backupId;
        RsyncConnector = rsync;
        ActionsFactory = actionsFactory;
        TransferDetailedStatusChanged += OnDetailedStatusChanged;
        TransferGroupStatusChanged += OnStatusChagned;
    }

    /// <summary>
    /// Virtual no-op hook for derived groups that react to status changes.
    /// </summary>
    protected virtual void OnStatusChagned(object sender, TransferGroupStatusChangedEventArgs e) { }

    /// <summary>
    /// Virtual no-op hook called on each timer tick.
    /// </summary>
    protected virtual void OnProgressTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) { }

    protected virtual void OnDetailedStatusChanged(object sender, TransferGroupDetailedStatusChangedEventArgs e)
    {
        // The interval is requested from the remote session only on the first Transferring detailed
        // status; a zero or failed reply still marks the timer as initialised, so the request is
        // not repeated.
        if (!_progressTimerInitialized && e.DetailedStatus == TransferGroupDetailedStatus.Transferring)
            InitProgressTimer(GetProgressInterval());
        // Every detailed status except None triggers an act confirmation, so the None set
        // while the group is closing does not.
        if (e.DetailedStatus != TransferGroupDetailedStatus.None)
            OnReportSSNActConfirmed();
    }
    
    /// <summary>
    /// Runs the base check first; once Obsoleted is true, each later call again unsubscribes the
    /// handlers and stops the timer and the session.
    /// </summary>
    public override void CheckGroupObsoletion()
    {
        base.CheckGroupObsoletion();
        if (Obsoleted == true)
        {
            TransferGroupStatusChanged -= OnStatusChagned;
            TransferDetailedStatusChanged -= OnDetailedStatusChanged;
            StopTimer();
            StopSession();
        }
    }

    /// <summary>
    /// Sends the interval request and reads one reply package under SessionLock, so no other user
    /// of the session can interleave. A null interval or any exception yields 0.
    /// </summary>
    private int GetProgressInterval()
    {
        int progressInterval = 0;
        try
        {
            lock (SessionLock)
            {
                Session.PerformAction(ActionsFactory.CreateGetTransferProgressIntervalAction());
            
                ProgressIntervalPackage packagePi = new ProgressIntervalPackage(Session.BaseStream.ReadPackage());
                if (packagePi.Interval != null)
                    progressInterval = packagePi.Interval.Value;
            }

            return progressInterval;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return progressInterval;
        }
    }

    /// <summary>
    /// The interval is in milliseconds, so 1000 fires OnProgressTimerElapsed about once a second; 0
    /// or a negative value starts no timer.
    /// </summary>
    private void InitProgressTimer(int reportInterval)
    {
        if (reportInterval > 0)
        {
            _progressTimer = new System.Timers.Timer(reportInterval);
            _progressTimer.Elapsed += OnProgressTimerElapsed;
            _progressTimerInitialized = true;
            _progressTimer.Start();
        }
        else
            _progressTimerInitialized = true;
    }

    /// <summary>
    /// Does nothing if no timer was ever created.
    /// </summary>
    private void StopTimer()
    {
        if (_progressTimer != null)
        {
            _progressTimer.Stop();
            _progressTimer.Dispose();
        }
    }

    /// <summary>
    /// Takes SessionLock so the stop cannot overlap an interval request in progress.
    /// </summary>
    private void StopSession()
    {
        lock (SessionLock)
        {
            if (_session != null)
            {
                _session.Stop();
                _session.Dispose();
            }
        }
    }
}
