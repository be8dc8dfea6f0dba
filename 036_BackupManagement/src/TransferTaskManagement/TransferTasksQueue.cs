/*
 * Runs a transfer session on top of a TransferTasksQueue. It starts a background thread on the
 * queue's processing loop, feeds tasks into the queue, and turns task and connection events into
 * session statistics and Updated notifications. The constructor binds the controller to this
 * session, and the controller then supplies the available operations and the rsync sessions that
 * the queue fetches through GetTransferSession. Each fetched remote session gets a
 * RemoteActionEnded handler, which the queue's TaskEnded event removes again, and
 * _prevoiusSessionHasEnded tracks that pairing. Add counts a task in, and TaskUpdatedEventHandler
 * tracks the running task's bytes, then counts the task as completed or stopped once it leaves the
 * queue.
 */
#region my files

using BackupManagement.PathConcerns;
using BackupManagement.TransferTasks;
using Helpers;
using NLog;

#endregion

namespace BackupManagement.TransferTaskManagement
{
    #region my files

    using CoreStructure.RemoteCommunication.Rsync;
    using CoreStructure.TransferTasksManagement;

    #endregion

    /// <summary>
    /// Provides basic logic for tasks transfer session
    /// </summary>
    public abstract class TasksQueueTransferSession : TransferSessionWithDefaultStatistics
    {
        /// <summary>
        /// Queue of transfer tasks
        /// </summary>
        private readonly TransferTasksQueue _tasksQueue;

        /// <summary>
        /// When this is true, Add rejects a task that equals a waiting task or the current task, or
        /// that has become obsolete.
        /// </summary>
        private readonly bool _ignoreDuplicateTasks;

        /// <summary>
        /// Controller of current session
        /// </summary>
        private readonly ITransferSessionController _controller;

        /// <summary>
        /// Thread of tasks queue processing
        /// </summary>
        private System.Threading.Thread _queueProcessingThread;

        /// <summary>
        /// Gets size of data uploaded to host during processing current uploading task
        /// </summary>
        private long _currentTaskDataAmount;

        /// <summary>
        /// Guarded by _startLock, this flag makes StartProcessingTasks and
        /// StopProcessingTasksAndQuit alternate, and each one throws if it is called out of turn.
        /// </summary>
        private bool _tasksQueueStarted;

        private IRemoteActionSession _currentTransferSession;

        /// <summary>
        /// Gets a value indicating whether the session is established connection to remote host
        /// </summary>
        private bool _isConnectionAlive;

        private ILogger _logger;

        /// <summary>
        /// Both GetTransferSession and the TaskEnded handler check this flag under
        /// _currentTransferSessionLock.
        /// </summary>
        private bool _prevoiusSessionHasEnded = true;

        public override int TaskLeft
        {
            get
            {
                return _tasksQueue.TaskLeft;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TasksQueueTransferSession"/> class
        /// </summary>
        /// <param name="context">User context object</param>
        /// <param name="controller">Controller instance for current TransferSession</param>
        /// <param name="ignoreDuplicateTasks">Specifies if duplicate tasks should be added to queue</param>
        public TasksQueueTransferSession(ILoggedUserContext context,
            ITransferSessionController controller,
            bool ignoreDuplicateTasks,
            ILogger logger)
        {
            if (controller == null)
            {
                throw new System.ArgumentNullException("controller");
            }

            _controller = controller;
            // The controller now points back at this session, so its GetAvailableOperations reads
            // this session's Idle and IsConnectionAlive. If one controller is shared by two
            // sessions, only the last one is kept.
            _controller.Session = this;

            // The queue receives this session and the context's logger, while the logger parameter
            // is kept for this class's own messages.
            _tasksQueue = new TransferTasksQueue(context, this, context.GetLogger());
            _tasksQueue.TaskEnded += _tasksQueue_TaskEnded;
            _tasksQueue.ConnectionFailed += _tasksQueue_ConnectionFailed;
            _ignoreDuplicateTasks = ignoreDuplicateTasks;
            _logger = logger;
        }

        public TasksQueueTransferSession(ILoggedUserContext context, ITransferSessionController controller, ILogger logger)
            : this(context, controller, false, logger)
        {
        }

        private readonly object _currentTaskDataAmountLock = new object();
        private readonly object _addTaskLock = new object();
        private readonly object _currentTransferSessionLock = new object();
        private readonly object _isConnectionAliveLock = new object();
        private readonly object _startLock = new object();

        /// <summary>
        /// Starts tasks processing loop
        /// </summary>
        public void StartProcessingTasks()
        {
            lock (_startLock)
            {
                if (_tasksQueueStarted)
                {
                    throw new System.InvalidOperationException("Tasks queue can be started only once!");
                }

                // The loop runs on a background thread, so it does not keep the process alive, and
                // Join waits for it to end.
                _queueProcessingThread = new System.Threading.Thread(_tasksQueue.StartTasksProcessingLoop);
                _queueProcessingThread.Name = "TasksQueueProcessingThread";
                _queueProcessingThread.IsBackground = true;

                _queueProcessingThread.Start();

                // The flag is set only after Start returns, so if Start throws, the session still
                // counts as not started.
                _tasksQueueStarted = true;
            }
        }

        public virtual void StopProcessingTasksAndQuit(TransferTaskStopMethod tasksStopMethod)
        {
            lock (_startLock)
            {
                if (!_tasksQueueStarted)
                {
                    throw new System.InvalidOperationException("Tasks queue already stopped!");
                }

                // Resetting the flag allows StartProcessingTasks to be called again. Clearing the
                // controller's pause flag means resume is not offered afterwards.
                _tasksQueueStarted = false;
                _controller.IsPaused = false;

                _tasksQueue.StopAllAndQuit(tasksStopMethod);
            }
        }

        public void Join()
        {
            // This throws NullReferenceException if called before StartProcessingTasks, because
            // that is where the thread is created.
            _queueProcessingThread.Join();
        }

        public bool ExistsInQueue(System.Predicate<ITransferTask> taskPredicate)
        {
            // The running task is tested before the waiting ones, and the predicate receives
            // whatever CurrentTaskInfo holds.
            if (taskPredicate(this.CurrentTaskInfo))
            {
                return true;
            }

            ITransferTask taskFound =
                _tasksQueue.FindFirstWaiting(taskPredicate, null);

            if (taskFound != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds new transfer task to processing queue
        /// </summary>
        /// <param name="task">Uploading task</param>
        /// <returns>
        /// True if task successfully added to queue, otherwise false 
        /// </returns>
        public bool Add(ITransferTask task)
        {
            lock (_addTaskLock)
            {
                if (_ignoreDuplicateTasks)
                {
                    // Duplicates are judged by Equals, and the task's LocalPath is also passed to
                    // the search. A rejected task is told NotAdded at once, and the method returns
                    // false before anything is counted.
                    if (_tasksQueue.FindFirstWaiting(queuedTask => queuedTask.Equals(task), task.LocalPath) != null
                        || task.Equals(_tasksQueue.CurrentTaskInfo)
                        || task.BecameObsolete)
                    {
                        //Early generating 'Task Not Added' event
                        ((RsyncTransferTask)task).OnQueueStatusChanged(QueueStatus.NotAdded);
                        return false;
                    }
                }

                // A task that is not in Initial status is only logged, not rejected.
                if (task.Status != TransferStatus.Initial)
                {
                    string message =
                        this.GetType().FullName +
                        ".AddHandler: Incorrect status of the added task: " +
                        task.Status.ToString() +
                        " " +
                        task.LocalPath.FullPath;

                    _logger.Info(message);
                }

                if (task is BaseUploadTransferTask uploadTask)
                {
                    // A quota error on any upload task stops every task in the queue through
                    // uploadTask_QuotaExceeded.
                    uploadTask
                        .QuotaExceeded.AddHandler(uploadTask_QuotaExceeded);
                }

                // The handler is subscribed before the task enters the queue, so no update from
                // the processing thread is missed. It unsubscribes itself once the task is
                // removed.
                task.Updated += TaskUpdatedEventHandler;

                // Counting happens before queuing, so TotalFilesCount already includes the task by
                // the time the processing thread first sees it.
                CalcTaskAdded(task);

                _tasksQueue.Add(task);
            }

            // TasksAdded and the Added status are raised outside _addTaskLock, so slow handlers do
            // not hold up other threads that are adding tasks. By this point the queue may already
            // be processing the task.
            OnTasksAdded(new TransferTasksAddedEventArgs(new ITransferTask[] { task }));

            task.OnQueueStatusChanged(QueueStatus.Added);

            return true;
        }

        private void _tasksQueue_ConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
            // A failed connection only clears the flag and notifies listeners. The controller then
            // stops offering pause, and for uploads also stop.
            IsConnectionAlive = false;
            OnUpdated(new SessionUpdatedEventArgs());
        }

        private void _tasksQueue_TaskEnded(object sender, TaskEndedEventArgs e)
        {
            lock (_currentTransferSessionLock)
            {
                if (!this._prevoiusSessionHasEnded)
                {
                    throw new System.InvalidOperationException("CurrentTransferSession is null", e.ExceptionRaised);
                }

                // Detaches the handler that GetTransferSession attached, so a remote session
                // reused across several tasks does not pile up handlers.
                _currentTransferSession.RemoteActionEnded -= _currentTransferSession_RemoteActionEnded;
                _prevoiusSessionHasEnded = true;
            }
        }

        private void uploadTask_QuotaExceeded(object sender, QuotaExceededEventArgs e)
        {
            // Stop is applied to every task, not only the one that hit the quota.
            _tasksQueue.StopAll(TransferTaskStopMethod.Stop);
        }

        /// <summary>
        /// Fires when task event occurs
        /// </summary>
        /// <param name="sender">Передает объект, инициировавший событие.</param>
        /// <param name="e">Передает объект, содержащий данные события.</param>
        private void TaskUpdatedEventHandler(object sender, TransferTaskUpdatedEventArgs e)
        {
            QueueStatus taskStatus = e.Task.QueueStatus;
            TransferStatus transferStatus = e.Task.Status;

            // Removed or NotAdded means the task has left the queue. It counts as completed only
            // if its status is Completed, and any other status undoes its addition through
            // CalcTaskStopped.
            if (taskStatus == QueueStatus.Removed || taskStatus == QueueStatus.NotAdded)
            {
                if (transferStatus == TransferStatus.Completed)
                {
                    CalcTaskCompleted(e.Task);
                }
                else
                {
                    CalcTaskStopped(e.Task);
                }

                lock (_currentTaskDataAmountLock)
                {
                    e.Task.Updated -= TaskUpdatedEventHandler;
                    // Clearing the running task's bytes under the lock that TransferredDataAmount
                    // reads stops later readings from counting the finished task's bytes on top of
                    // CompletedTasksDataAmount.
                    _currentTaskDataAmount = 0;
                }

                OnUpdated(new SessionUpdatedEventArgs());
            }
            else
            {
                lock (_currentTaskDataAmountLock)
                {
                    if (transferStatus == TransferStatus.Processing)
                    {
                        // Progress is treated as a percentage of the normalized size. For example,
                        // 40 of 2,000 bytes gives 40 * 2000 / 100 = 800. Multiplying before
                        // dividing keeps the fractional progress, and a size of 0 counts as 1.
                        _currentTaskDataAmount =
                            (long)(e.Task.Progress * NormalizeTaskSize(e.Task.Size)) / 100;
                    }
                }

                OnUpdated(new SessionUpdatedEventArgs());
            }
        }

        /// <summary>
        /// Gets value that determines whether the session is established connection to remote host
        /// </summary>
        public override bool IsConnectionAlive
        {
            get
            {
                lock (_isConnectionAliveLock)
                {
                    return _isConnectionAlive;
                }
            }
            protected set
            {
                lock (_isConnectionAliveLock)
                {
                    _isConnectionAlive = value;
                }
            }
        }

        private void _currentTransferSession_RemoteActionEnded(object sender, RemoteActionEndedEventArgs e)
        {
            // The remote action reports whether the host can still be reached, which can set the
            // flag back to true after a connection failure.
            IsConnectionAlive = e.IsRemoteHostAlive;
            OnUpdated(new SessionUpdatedEventArgs());
        }

        internal IRemoteActionSession GetTransferSession()
        {
            lock (_currentTransferSessionLock)
            {
                if (!this._prevoiusSessionHasEnded)
                {
                    throw new System.InvalidOperationException("Previous TransferSession hasn't ended!");
                }

                // A remote session is reused across tasks until it reports Disconnected, and is
                // then replaced with a new one from the controller.
                if (this._currentTransferSession == null || _currentTransferSession != null
                    && _currentTransferSession.ConnectionState == ConnectionState.Disconnected)
                {
                    _currentTransferSession = _controller.GetTransferSession();
                }

                // This handler is attached on every call and removed again by the TaskEnded
                // handler.
                _currentTransferSession.RemoteActionEnded += _currentTransferSession_RemoteActionEnded;
                return _currentTransferSession;
            }
        }

        public override bool IsPaused { get; protected set; }

        public override void Pause()
        {
            // The controller's flag, not this session's IsPaused, decides which operations
            // GetAvailableOperations offers.
            _controller.IsPaused = true;
            _tasksQueue.Pause();
            IsPaused = true;
        }

        public override void Resume()
        {
            _controller.IsPaused = false;
            _tasksQueue.Resume();
            IsPaused = false;
        }

        public override void Stop()
        {
            _controller.IsPaused = false;
            IsPaused = false;

            // Unlike StopProcessingTasksAndQuit, this leaves _tasksQueueStarted set, so the
            // session still counts as started.
            _tasksQueue.StopAll(TransferTaskStopMethod.Stop);
        }

        public override IAvailableOperationsInfo GetAvailableOperations()
        {
            return _controller.GetAvailableOperations();
        }

        public override ITransferTask CurrentTaskInfo
        {
            get { return _tasksQueue.CurrentTaskInfo; }
        }

        protected override long TransferredDataAmount
        {
            get
            {
                lock (_currentTaskDataAmountLock)
                {
                    // This is the bytes of finished tasks plus the running task's share. For
                    // example, 5,000 finished and 800 in progress give 5,800.
                    return
                        this.CompletedTasksDataAmount +
                        _currentTaskDataAmount;
                }
            }
        }

        private Helpers.ThreadSafeEventWrapper<SessionUpdatedEventArgs> _updated =
            new Helpers.ThreadSafeEventWrapper<SessionUpdatedEventArgs>();

        public override event System.EventHandler<SessionUpdatedEventArgs> Updated
        {
            add { _updated.AddHandler(value); }
            remove { _updated.RemoveHandler(value); }
        }

        protected virtual void OnUpdated(SessionUpdatedEventArgs e)
        {
            _updated.Raise(this, e);
        }

        private Helpers.ThreadSafeEventWrapper<TransferTasksAddedEventArgs> _tasksAdded =
            new Helpers.ThreadSafeEventWrapper<TransferTasksAddedEventArgs>();

        public override event System.EventHandler<TransferTasksAddedEventArgs> TasksAdded
        {
            add { _tasksAdded.AddHandler(value); }
            remove { _tasksAdded.RemoveHandler(value); }
        }

        protected virtual void OnTasksAdded(TransferTasksAddedEventArgs e)
        {
            _tasksAdded.Raise(this, e);
        }
    }

    /// <summary>
    /// Adds no behavior of its own, and makes the abstract session constructible with the same two
    /// constructor forms.
    /// </summary>
    public class SingleActionTasksQueueTransferSession : TasksQueueTransferSession
    {
        public SingleActionTasksQueueTransferSession(ILoggedUserContext context,
            ITransferSessionController controller,
            bool ignoreDuplicateTasks,
            ILogger logger)
            : base(context, controller, ignoreDuplicateTasks, logger)
        {
        }

        public SingleActionTasksQueueTransferSession(ILoggedUserContext context,
            ITransferSessionController controller,
            ILogger logger)
            : base(context, controller, logger)
        {
        }
    }
}
