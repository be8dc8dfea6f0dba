/*
 * Base class for transfer tasks. The constructor fixes the local path, remote element, action,
 * trial number and creation date, and takes a fresh Id from the statistics object. Subclasses
 * supply the size, progress, status and token, and the start, pause, resume, stop and hibernate
 * steps. Handlers for Updated and Completed are kept in thread-safe wrappers. Subclasses raise
 * these events through OnUpdated and OnCompleted, and OnQueueStatusChanged raises Updated after
 * storing the new queue status. Direction is derived from Action and the concrete type, and
 * equality and hashing use only Action, Direction and LocalPath.
 */
using System;
using System.IO;
using BaseStructures;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;
using Helpers;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    public abstract class AbstractTransferTask : ITransferTask
    {
        /// <summary>
        /// Handlers added through the Updated event are kept here. OnUpdated and
        /// OnQueueStatusChanged raise them with this task as the sender and inside the event
        /// arguments.
        /// </summary>
        private readonly ThreadSafeEventWrapper<TransferTaskUpdatedEventArgs> _updated = new ThreadSafeEventWrapper<TransferTaskUpdatedEventArgs>();
        private readonly ThreadSafeEventWrapper<TransferTaskCompletedEventArgs> _completed = new ThreadSafeEventWrapper<TransferTaskCompletedEventArgs>();

        private readonly IUploadTasksStatistics _statistics;
        protected readonly ILoggedUserContext _userContext;
        private StreamWriter _streamWriter;
        protected readonly NLog.ILogger _logger;

        protected AbstractTransferTask(IBardLocalPath localPath, RemoteElementInformation remoteElement, TransferAction action, int trialNumber, DateTime creationDate, IUploadTasksStatistics statistics, ILoggedUserContext userContext, NLog.ILogger logger)
        {
            LocalPath = localPath;
            RemoteElement = remoteElement;
            Action = action;
            CreationDate = creationDate;
            _statistics = statistics;
            // The Id comes from the statistics object rather than from a constructor argument, so
            // statistics must be non-null before any task can be built.
            Id = _statistics.GenerateNewTaskGuid();
            // Each task starts as BeforeAdd and keeps that status until the queue reports a new
            // one through OnQueueStatusChanged.
            QueueStatus = QueueStatus.BeforeAdd;
            TrialNumber = trialNumber;
            _userContext = userContext;
            _logger = logger;
            Paused = false;
        }

        public IBardLocalPath LocalPath { get; }

        public abstract long Size { get; }
        public bool Paused { get; set; }
        public RemoteElementInformation RemoteElement { get; }
        public DateTime CreationDate { get; }
        public TransferAction Action { get; }

        /// <summary>
        /// Download versus upload is worked out from Action on each read rather than stored. For
        /// example, FolderUpdate gives Download and FolderUpload gives Upload.
        /// </summary>
        public TransferDirection Direction
        {
            get
            {
                switch (Action)
                {
                    case TransferAction.FilesUpdate:
                    case TransferAction.FolderUpdate:
                        return TransferDirection.Download;
                    case TransferAction.FileUpload:
                    case TransferAction.FolderUpload:
                    case TransferAction.SynchronizedBackup:

                        // An UpdateTransferTask that carries one of the three upload-type actions
                        // still reports Download, so the manager sends it to the download session.
                        if (this is UpdateTransferTask) return TransferDirection.Download;
                        return TransferDirection.Upload;
                    default:
                        // Any action outside these five makes Direction throw, and so Equals,
                        // GetHashCode and queueing throw too.
                        throw new NotSupportedException("Unknown action!");
                }
            }
        }

        public virtual DateTime CompletionDate { get; protected set; }
        public abstract long SizeOnCreation { get; }
        public abstract float Progress { get; }
        public abstract float Bitrate { get; }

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

        public abstract TransferStatus Status { get; }
        public abstract ITransferToken Token { get; }
        public abstract event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;

        /// <summary>
        /// Reads return StreamWriter.Null and assigned values are dropped, so anything written
        /// through this property goes nowhere.
        /// </summary>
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

        public int TrialNumber { get; protected set; }

        public Guid Id { get; }

        /// <summary>
        /// Subclasses can override this. In the base class a task never becomes obsolete.
        /// </summary>
        public virtual bool BecameObsolete => false;

        public ExtendedTTState ExtendedState { get; set; }

        public abstract bool NeedsNewSession { get; }

        /// <summary>
        /// The setter is private, so the value changes only through OnQueueStatusChanged.
        /// </summary>
        public QueueStatus QueueStatus { get; private set; }

        public void OnRemovedFromQueue(bool ommited)
        {
        }

        /// <summary>
        /// Every queue status change raises Updated; the factory relies on this to drop Left or
        /// Rejected tasks.
        /// </summary>
        public void OnQueueStatusChanged(QueueStatus currentStatus)
        {
            QueueStatus = currentStatus;
            OnUpdated();
        }

        public Exception LastException { get; protected set; }

        public abstract void Start(IRemoteActionSession transferSession);
        public abstract void Pause();
        public abstract void Resume();
        public abstract void Stop();
        public abstract void Hibernate();

        /// <summary>
        /// Id, RemoteElement and TrialNumber are not compared, so a retry of the same action on the
        /// same path equals the earlier try. Direction can differ for the same Action only when one
        /// of the two tasks is an UpdateTransferTask.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<AbstractTransferTask>.Equals(this, obj, (t1, t2) => t1.Action == t2.Action && t1.Direction == t2.Direction &&
                    t1.LocalPath == t2.LocalPath);
        }

        /// <summary>
        /// The hash uses the same three values that Equals compares, so tasks that are equal give
        /// the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityHelper<BaseUploadTransferTask>.GetHashCode(Action, Direction, LocalPath);
        }
    }
}
