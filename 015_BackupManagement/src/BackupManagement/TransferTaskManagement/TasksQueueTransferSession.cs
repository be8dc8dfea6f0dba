/*
 * Runs a queue of transfer tasks and keeps the session's progress figures current. Add checks each
 * task, optionally rejecting duplicates, counts it in the base statistics and puts it on a
 * TransferTasksQueue. The queue is driven either by a background thread started by
 * StartProcessingTasks or by one pass of ProcessSingleTask, and it asks GetTransferSession for the
 * remote session each task runs on. Task Updated events feed partial bytes into
 * TransferredDataAmount and completed or stopped counts into the base class; queue events update
 * IsConnectionAlive. Separate locks guard the start flag, adding, the shared remote session, the
 * connection flag and the current task's byte count.
 */
using System;
using System.Linq;
using System.Threading;
using Helpers;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.Configuration;
using CoreStructure.TransferTasksManagement;
using BackupManagement.TransferTasks;
using NLog;

namespace BackupManagement.TransferTaskManagement
{
    public abstract class TasksQueueTransferSession : TransferSessionWithDefaultStatistics
    {
        readonly TransferTasksQueue _tasksQueue;
        private bool _tasksQueueStarted = false;
        private readonly bool _ignoreDuplicateTasks;
        readonly ITransferSessionController _controller;
        private Thread _queueProcessingThread;
        private readonly object _currentTaskDataAmountLock = new object();
        private readonly object _addTaskLock = new object();
        private readonly object _currentTransferSessionLock = new object();
        private readonly object _isConnectionAliveLock = new object();
        private readonly object _startLock = new object();
        /// <summary>
        /// Estimated bytes done for the task now transferring, taken from its percentage progress;
        /// set back to 0 when the task leaves the queue.
        /// </summary>
        private long _currentTaskDataAmount;
        private IRemoteActionSession _currentTransferSession;
        private bool _isConnectionAlive;
        private ThreadSafeEventWrapper<SessionUpdatedEventArgs> _updated = new ThreadSafeEventWrapper<SessionUpdatedEventArgs>();
        private ThreadSafeEventWrapper<TransferTasksAddedEventArgs> _tasksAdded = new ThreadSafeEventWrapper<TransferTasksAddedEventArgs>();
        /// <summary>
        /// GetTransferSession throws while this is false; the queue's TaskEnded handler sets it to
        /// true.
        /// </summary>
        private bool _prevoiusSessionHasEnded = true;
        private ILogger _logger;

        /// <summary>
        /// Counts waiting tasks only; the task currently running is not included.
        /// </summary>
        public override int TaskLeft
        {
            get { return _tasksQueue.TaskLeft; }
        }

        /// <summary>
        /// The session registers itself on the controller before building the queue, and wires the
        /// queue's events to its own handlers.
        /// </summary>
        public TasksQueueTransferSession(ILoggedUserContext context, ITransferSessionController controller, bool ignoreDuplicateTasks, ILogger logger)
        {
            if (controller == null) throw new ArgumentNullException("controller");
            _controller = controller;
            // Gives the controller a reference back to this session.
            _controller.Session = this;
            
            _tasksQueue = new TransferTasksQueue(context, this, context.GetLogger());
            _tasksQueue.TaskEnded += new EventHandler<TaskEndedEventArgs>(_tasksQueue_TaskEnded);
            _tasksQueue.ConnectionFailed += new EventHandler<ConnectionFailedEventArgs>(_tasksQueue_ConnectionFailed);

            _ignoreDuplicateTasks = ignoreDuplicateTasks;
            _logger = logger;
        }

        public TasksQueueTransferSession(ILoggedUserContext context, ITransferSessionController controller, ILogger logger) : this(context, controller, false, logger)
        { }

        /// <summary>
        /// Can run only once per instance, even after a stop, because the loop thread is created
        /// here. IsBackground lets the process exit while the loop is still blocked waiting for
        /// tasks.
        /// </summary>
        public void StartProcessingTasks()
        {           
            lock(_startLock)
            {
                if(_tasksQueueStarted)
                    throw new InvalidOperationException("Tasks queue can be started only once!");

                _queueProcessingThread = new Thread(() => _tasksQueue.StartTasksProcessingLoop());
                _queueProcessingThread.Name = "TasksQueueProcessingThread";
                _queueProcessingThread.IsBackground = true;
                    _queueProcessingThread.Start();
                    _tasksQueueStarted = true;
                
            }
        }

        /// <summary>
        /// Runs one StartTasks pass on the calling thread, which blocks while the queue is empty.
        /// It never checks the started flag, but it sets it, so that StopProcessingTasksAndQuit is
        /// accepted afterwards.
        /// </summary>
        public void ProcessSingleTask()
        {           
            lock(_startLock)
            {
                _tasksQueueStarted = true;
                _tasksQueue.StartTasks();
            }
        }

        /// <summary>
        /// Throws unless a start method ran first. The controller's pause is cleared before the
        /// queue stops all tasks and sets its quit flag, which wakes a loop that is waiting for
        /// work.
        /// </summary>
        public virtual void StopProcessingTasksAndQuit(TransferTaskStopMethod tasksStopMethod)
        {
            lock(_startLock)
            {
                if(!_tasksQueueStarted)
                    throw new InvalidOperationException("Tasks queue already stopped!");
                _tasksQueueStarted = false;
                _controller.IsPaused = false;
                _tasksQueue.StopAllAndQuit(tasksStopMethod);
            }
        }

        /// <summary>
        /// Valid only after StartProcessingTasks, because the thread field is set only there.
        /// </summary>
        public void Join()
        {
            _queueProcessingThread.Join();
        }

        /// <summary>
        /// The predicate is called first with the running task, which is null when the queue is
        /// idle, so it must accept null. It then scans the whole waiting queue in order, because no
        /// path is given to narrow the search.
        /// </summary>
        public bool ExistsInQueue(Predicate<ITransferTask> taskPredicate)
        {
            if(taskPredicate(CurrentTaskInfo))
                return true;
            return _tasksQueue.FindFirstWaiting(taskPredicate, null) != null;
        }

        /// <summary>
        /// Returns false and marks the task Rejected only when duplicates are ignored and an equal
        /// task is waiting on the same local path, is running now, or the task is obsolete. A
        /// status other than Waiting is only logged, and the task is still queued.
        /// </summary>
        public bool Add(ITransferTask task)
        {
            lock (_addTaskLock)
            {
                {
                    if (_ignoreDuplicateTasks)
                    {
                        var foundTask = _tasksQueue.FindFirstWaiting(queuedTask => queuedTask.Equals(task), task.LocalPath);

                        if (foundTask != null || task.Equals(_tasksQueue.CurrentTaskInfo) || task.BecameObsolete)
                        {
                            ((RsyncTransferTask)task).OnQueueStatusChanged(QueueStatus.Rejected);
                            return false;
                        }
                    }
                    
                    if (task.Status != TransferStatus.Waiting)
                    {
                        string msg = this.GetType().FullName + ".AddHandler: Incorrect status of the added task: " + task.Status.ToString() + " " + task.LocalPath.FullPath;
                        _logger.Info(msg);
                    }
                    if(task is BaseUploadTransferTask)
                    {
                        ((BaseUploadTransferTask)task).QuotaExceeded.AddHandler(uploadTask_QuotaExceeded);
                    }

                    // Each task's Updated handler stays attached until TaskUpdatedEventHandler
                    // sees the task leave the queue or be rejected.
                    task.Updated += new EventHandler<TransferTaskUpdatedEventArgs>(TaskUpdatedEventHandler);

                    // Totals are counted before the task is enqueued, because the queue thread may
                    // start it as soon as Add wakes it.
                    CalcTaskAdded(task);

                    _tasksQueue.Add(task);
                }
            }
            // The TasksAdded event and the Added status are raised after _addTaskLock is released,
            // so handlers run outside the lock.
            OnTasksAdded(new TransferTasksAddedEventArgs(new[] { task }));
            task.OnQueueStatusChanged(QueueStatus.Added);
            return true;
        }
        
        /// <summary>
        /// A failed connection on the running task marks the session's connection as dead and tells
        /// listeners.
        /// </summary>
        private void _tasksQueue_ConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
            IsConnectionAlive = false;
            OnUpdated(new SessionUpdatedEventArgs());
        }
        
        /// <summary>
        /// The queue always fetches a session before it dequeues a task, so a null here means that
        /// order was broken. Removing the handler matters because GetTransferSession adds a new one
        /// on every call.
        /// </summary>
        void _tasksQueue_TaskEnded(object sender, TaskEndedEventArgs e)
        {
            lock(_currentTransferSessionLock)
            {
                if(_currentTransferSession == null)
                    throw new InvalidOperationException("CurrentTransferSession is null", e.ExceptionRaised);
                _currentTransferSession.RemoteActionEnded -= _currentTransferSession_RemoteActionEnded;
                _prevoiusSessionHasEnded = true;
            }
        }

        /// <summary>
        /// Running out of quota stops the running task and every waiting task and empties the
        /// queue, but the processing loop keeps running.
        /// </summary>
        void uploadTask_QuotaExceeded(object sender, QuotaExceededEventArgs e)
        {   
            _tasksQueue.StopAll(TransferTaskStopMethod.Stop);
        }

        /// <summary>
        /// While the task is still in the queue, only its progress is tracked. Once it leaves or is
        /// rejected, a Completed task is counted as done and any other status removes it from the
        /// totals. The partial byte count is then cleared and the handler detached.
        /// </summary>
        void TaskUpdatedEventHandler(object sender, TransferTaskUpdatedEventArgs e)
        {
            var queueStatus = e.Task.QueueStatus;
            var transferStatus = e.Task.Status;
            if (queueStatus != QueueStatus.Left && queueStatus != QueueStatus.Rejected)
            {
                lock (_currentTaskDataAmountLock)
                {
                    // For example, Progress 40 on a 1000-byte task gives 40 * 1000 / 100 = 400. A
                    // 0-byte task is normalized to 1, so 40 * 1 / 100 truncates to 0.
                    if (transferStatus == TransferStatus.Transferring)
                        _currentTaskDataAmount = (long)(e.Task.Progress * NormalizeTaskSize(e.Task.Size)) / 100;
                }
                OnUpdated(new SessionUpdatedEventArgs());
            }
            else
            {
                if(transferStatus == TransferStatus.Completed)
                {
                    CalcTaskCompleted(e.Task);
                }
                else
                {
                    CalcTaskStopped(e.Task);
                }

                lock(_currentTaskDataAmountLock)
                {
                    e.Task.Updated -= TaskUpdatedEventHandler;
                    _currentTaskDataAmount = 0;
                }

                OnUpdated(new SessionUpdatedEventArgs());
            }
        }

        /// <summary>
        /// After each remote action the session reports whether the remote host is still reachable.
        /// </summary>
        void _currentTransferSession_RemoteActionEnded(object sender, RemoteActionEndedEventArgs e)
        {
            IsConnectionAlive = e.IsRemoteHostAlive;
            OnUpdated(new SessionUpdatedEventArgs());
        }

        /// <summary>
        /// Reuses the current remote session unless there is none or it is Disconnected, in which
        /// case the controller supplies a new one. Each call attaches another RemoteActionEnded
        /// handler; the queue's TaskEnded removes one.
        /// </summary>
        internal IRemoteActionSession GetTransferSession()
        {
            lock(_currentTransferSessionLock)
            {
                if(!_prevoiusSessionHasEnded)
                    throw new InvalidOperationException("Previous TransferSession hasn't ended!");

                if (_currentTransferSession == null || 
                    (_currentTransferSession != null && _currentTransferSession.ConnectionState == ConnectionState.Disconnected))
                {
                    _currentTransferSession = _controller.GetTransferSession();
                }

                _currentTransferSession.RemoteActionEnded += _currentTransferSession_RemoteActionEnded;

                return _currentTransferSession;
            }
        }

        /// <summary>
        /// Written from queue and remote-session event threads and read by UI or callers, hence the
        /// lock.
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
        
        public override bool IsPaused { get; protected set; }

        /// <summary>
        /// The controller is paused before the tasks, so its own pause state is set before the
        /// running and waiting tasks pause.
        /// </summary>
        public override void Pause()
        {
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

        /// <summary>
        /// Unlike StopProcessingTasksAndQuit, this stops and drops the tasks but leaves the
        /// processing loop waiting for new ones.
        /// </summary>
        public override void Stop()
        {
            _controller.IsPaused = false;
            IsPaused = false;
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

        /// <summary>
        /// For example, 5000 bytes from completed tasks plus 400 done on the running task gives
        /// 5400.
        /// </summary>
        protected override long TransferredDataAmount
        {
            get 
            {
                lock (_currentTaskDataAmountLock)
                {
                    return CompletedTasksDataAmount + _currentTaskDataAmount;
                }
            }
        }

        public override event EventHandler<SessionUpdatedEventArgs> Updated 
        {
            add { _updated.AddHandler(value); }
            remove { _updated.RemoveHandler(value); }
        }

        protected virtual void OnUpdated(SessionUpdatedEventArgs e)
        {
            _updated.Raise(this, e);
        }

        public override event EventHandler<TransferTasksAddedEventArgs> TasksAdded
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
    /// Adds only constructors and keeps all behaviour from the base session.
    /// </summary>
    public class SingleActionTasksQueueTransferSession : TasksQueueTransferSession 
    {
        public SingleActionTasksQueueTransferSession(ILoggedUserContext context, ITransferSessionController controller, bool ignoreDuplicateTasks, ILogger logger) : base(context, controller, ignoreDuplicateTasks, logger) { }
        public SingleActionTasksQueueTransferSession(ILoggedUserContext context, ITransferSessionController controller, ILogger logger) : base(context, controller, logger) { }
    }
}
