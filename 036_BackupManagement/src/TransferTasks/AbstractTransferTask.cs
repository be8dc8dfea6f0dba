/*
 * Base for transfer tasks that holds the target local path, remote element, action and creation
 * date, exposes Updated and Completed events, and ties each task to a crash-recovery record. A
 * recovery manager arrives through SuggestCreatingRecoveryInfo or RebindRecoveryInfo, and either
 * path stores a handle and subscribes a handler to Updated. That handler releases the handle once
 * the task leaves the queue or finishes. Queue changes come in through OnQueueStatusChanged, which
 * raises Updated and so drives that release. Subclasses supply size, progress, status and the
 * start, pause, resume, stop and hibernate operations.
 */
namespace BackupManagement.TransferTasks
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CoreStructure.CrashRecovery;
    using CoreStructure.RemoteCommunication;
    using CoreStructure.RemoteCommunication.Rsync;
    using CoreStructure.TransferTasksManagement;
    using Helpers;
    using GarraNia.Paths;
    using NLog;
    using TransferGroupsComponents;

    public abstract class AbstractTransferTask : ITransferTask
    {
        /// <summary>
        /// Handler that _BindCrashRecoveryRemover attaches to Updated and OnRemovedFromQueue
        /// detaches; it is kept in a field so the same delegate can be unsubscribed.
        /// </summary>
        private EventHandler<TransferTaskUpdatedEventArgs> _crashRecoveryRemover;

        private readonly IUploadTasksStatistics _statistics;

        protected readonly ILoggedUserContext _userContext;


        private readonly ThreadSafeEventWrapper<TransferTaskUpdatedEventArgs> _updated =
            new ThreadSafeEventWrapper<TransferTaskUpdatedEventArgs>();

        private readonly ThreadSafeEventWrapper<TransferTaskCompletedEventArgs> _completed =
            new ThreadSafeEventWrapper<TransferTaskCompletedEventArgs>();
        private StreamWriter _streamWriter;

        protected readonly ILogger _logger;

        protected AbstractTransferTask(
            IBardLocalPath localPath,
            RemoteElementInformation remoteElement,
            TransferAction action,
            int trialNumber,
            DateTime creationDate,
            IUploadTasksStatistics statistics,
            ILoggedUserContext userContext,
            ILogger logger)
        {
            this.LocalPath = localPath;
            this.RemoteElement = remoteElement;
            this.Action = action;
            this.CreationDate = creationDate;
            this.CrashRecoveryInfo = null;
            this.CrashRecoveryInfoHandle = null;
            this.CrashRecoveryManager = null;
            _statistics = statistics;
            // The task identity comes from the statistics service, so statistics must not be null
            // here.
            this.Id = _statistics.GenerateNewTaskGuid();
            // New tasks start Unqueued; afterwards only OnQueueStatusChanged assigns this
            // property.
            this.QueueStatus = QueueStatus.Unqueued;
            this.TrialNumber = trialNumber;
            _userContext = userContext;
            _logger = logger;
        }

        public StreamWriter TestWriter
        {
            get
            {
                return StreamWriter.Null;
            }
            set
            {

            }
        }

        public IBardLocalPath LocalPath { get; private set; }

        public RemoteElementInformation RemoteElement { get; private set; }

        public DateTime CreationDate { get; private set; }

        public TransferAction Action { get; private set; }

        public TransferDirection Direction
        {
            get
            {
                // Upload and Copy report Upload, except on an UpdateTransferTask, which reports
                // Download; Download and Update report Download, and any other action throws
                // NotSupportedException.
                switch (Action)
                {
                    case TransferAction.Upload:
                    case TransferAction.Copy:
                        if (this is UpdateTransferTask)
                            return TransferDirection.Download;
                        else
                            return TransferDirection.Upload;
                    case TransferAction.Download:
                    case TransferAction.Update:
                        return TransferDirection.Download;
                    default:
                        throw new NotSupportedException("Unknown action!");
                }
            }
        }

        public virtual DateTime CompletionDate { get; protected set; }

        public int TrialNumber { get; protected set; }

        public event EventHandler<TransferTaskUpdatedEventArgs> Updated
        {
            add
            {
                _updated.AddHandler(value);
            }
            remove
            {
                _updated.RemoveHandler(value);
            }
        }

        /// <summary>
        /// Raised through the thread-safe wrapper with the task itself as event data; once the
        /// remover is bound, this also runs the crash-recovery check.
        /// </summary>
        protected virtual void OnUpdated()
        {
            _updated.Raise(this, new TransferTaskUpdatedEventArgs(this));
        }

        public event EventHandler<TransferTaskCompletedEventArgs> Completed
        {
            add
            {
                _completed.AddHandler(value);
            }
            remove
            {
                _completed.RemoveHandler(value);
            }
        }

        protected virtual void OnCompleted()
        {
            _completed.Raise(this, new TransferTaskCompletedEventArgs(this));
        }

        public Guid Id { get; private set; }

        public virtual bool BecameObsolete
        {
            get
            {
                return false;
            }
        }

        protected ICrashRecoveryInfo CrashRecoveryInfo { get; set; }

        protected ICrashRecoveryManager CrashRecoveryManager { get; set; }

        protected ICrashRecoveryInfoHandle CrashRecoveryInfoHandle { get; private set; }

        /// <summary>
        /// Creates recovery info through the subclass and registers it with CrashRecoveryManager,
        /// which must already be set; SuggestCreatingRecoveryInfo sets it just before calling. For
        /// the five task types tested below it returns without registering, so the info and handle
        /// keep their previous values.
        /// </summary>
        protected void InitializeNewRecoveryInfo()
        {
            if (this is DownloadPreviousVersionTransferTask 
                || this is DownloadTransferTask 
                || this is UploadTransferTask 
                || this is CommitTransferTask
                || this is UpdateTransferTask)
                return;

            ICrashRecoveryInfo info = this.CreateNewRecoveryInfo();
            ICrashRecoveryInfoHandle handle = this.CrashRecoveryManager.Register(info);

            this.CrashRecoveryInfo = info;
            this.CrashRecoveryInfoHandle = handle;

            this._BindCrashRecoveryRemover();
        }

        /// <summary>
        /// Unregisters the current record, if any, and registers the given one in its place;
        /// CrashRecoveryManager must already be set. No Updated handler is bound here, so releasing
        /// the new record depends on an earlier bind.
        /// </summary>
        protected void ReplaceRecoveryInfo(ICrashRecoveryInfo cri)
        {
            if (this.CrashRecoveryInfoHandle != null)
                this.CrashRecoveryInfoHandle.Remove();

            this.CrashRecoveryInfo = cri;
            this.CrashRecoveryInfoHandle = this.CrashRecoveryManager.Register(this.CrashRecoveryInfo);
        }

        public virtual void SuggestCreatingRecoveryInfo(ICrashRecoveryManager manager)
        {
            this.CrashRecoveryManager = manager;
            this.InitializeNewRecoveryInfo();
        }

        /// <summary>
        /// Adopts a record and handle that are already registered instead of creating new ones,
        /// then binds the remover so the record is still released on removal or completion.
        /// </summary>
        public virtual void RebindRecoveryInfo(ICrashRecoveryInfo info, ICrashRecoveryInfoHandle handle, ICrashRecoveryManager manager)
        {
            this.CrashRecoveryInfo = info;
            this.CrashRecoveryInfoHandle = handle;
            this.CrashRecoveryManager = manager;

            this._BindCrashRecoveryRemover();
        }

        /// <summary>
        /// The handler checks the task on every Updated event. A QueueStatus of Removed calls
        /// OnRemovedFromQueue(true); otherwise Completed or CompletedWithError calls
        /// OnRemovedFromQueue(false). Any other update leaves the record registered.
        /// </summary>
        private void _BindCrashRecoveryRemover()
        {
            this._crashRecoveryRemover += (sender, args) =>
            {
                ITransferTask tsk = args.Task;
                if (tsk.QueueStatus == QueueStatus.Removed)
                {
                    OnRemovedFromQueue(true);
                }
                else if (tsk.Status == TransferStatus.Completed || tsk.Status == TransferStatus.CompletedWithError)
                {
                    OnRemovedFromQueue(false);
                }
            };

            this.Updated += this._crashRecoveryRemover;
        }

        /// <summary>
        /// The status is stored before Updated is raised because the remover reads QueueStatus from
        /// the event's task, so Removed must already be visible when handlers run.
        /// </summary>
        public void OnQueueStatusChanged(QueueStatus currentStatus)
        {
            this.QueueStatus = currentStatus;
            this.OnUpdated();
        }

        /// <summary>
        /// Releases the recovery record and unsubscribes the remover, so later updates do not try
        /// to remove it a second time. Throws if no handle was stored by an earlier bind or rebind.
        /// </summary>
        public virtual void OnRemovedFromQueue(bool ommited)
        {
            if (this.CrashRecoveryInfoHandle == null)
                throw new ArgumentNullException("Cannot release recovery info on unbounded task. Call bind/rebind first");

            this.CrashRecoveryInfoHandle.Remove();
            this.Updated -= this._crashRecoveryRemover;
        }

        public QueueStatus QueueStatus { get; private set;  }

        #region Abstract interface

        public abstract long Size { get; }

        public abstract long SizeOnCreation { get; }

        public abstract float Progress { get; }

        public abstract float Bitrate { get; }

        public abstract TransferStatus Status { get; }

        public ExtendedTTState ExtendedState { get; set; }

        public abstract ITransferToken Token { get; }

        public Exception LastException { get; protected set; }

        public abstract event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;

        public abstract bool NeedsNewSession { get; }

        public abstract void Start(IRemoteActionSession transferSession);

        public abstract void Pause();

        public abstract void Resume();

        public abstract void Stop();

        public abstract void Hibernate();

        public abstract ICrashRecoveryInfo CreateNewRecoveryInfo();

        #endregion

        #region eq comp and hash

        /// <summary>
        /// Two tasks are equal when action, direction and local path match. LocalPath is compared
        /// with == on an interface type, which is a reference comparison, so two separate path
        /// objects for the same location count as different.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<AbstractTransferTask>.Equals(this, obj, (t1, t2) =>
            {
                return
                    t1.Action == t2.Action &&
                    t1.Direction == t2.Direction &&
                    t1.LocalPath == t2.LocalPath;
            });
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares.
            return EqualityHelper<BaseUploadTransferTask>.GetHashCode(this.Action, this.Direction, this.LocalPath);
        }

        #endregion
    }
}
