/*
 * Holds a first-in, first-out queue of transfer tasks that one consumer thread runs one at a time.
 * Add enqueues a task and pulses the monitor. StartTasks waits on that monitor while the queue is
 * empty, dequeues a task, runs it synchronously on a remote session obtained from the parent
 * session, and reports the end through TaskEnded. A dictionary keyed by local path mirrors the
 * waiting tasks so duplicate checks can skip a full scan. _queueLock guards the queue, that index
 * and the quit flag and serves as the wait monitor; _currentTaskLock guards the running task.
 */
using System.Collections.Generic;
using BackupManagement.TransferTasks;
using Helpers;
using System.Threading;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;
using CoreStructure.TransferTasksManagement;
using System;
using NLog;

namespace BackupManagement.TransferTaskManagement
{
    internal sealed class TransferTasksQueue
    {
        delegate void ActionOnTask(ITransferTask task);
        readonly TasksQueueTransferSession _parentSession;
        readonly object _queueLock = new object();
        readonly object _currentTaskLock = new object();
        readonly Queue<ITransferTask> _queue = new Queue<ITransferTask>();
        /// <summary>
        /// Every waiting task is also listed under its LocalPath. Add, StartTasks and StopAll each
        /// update this index together with _queue, and a path's entry is removed once its list
        /// empties.
        /// </summary>
        readonly Dictionary<IBardLocalPath, IList<ITransferTask>> _searchAccel = new Dictionary<IBardLocalPath, IList<ITransferTask>>();
        /// <summary>
        /// Set only by StopAllAndQuit; once set, StartTasks returns without taking another task and
        /// the loop ends.
        /// </summary>
        bool _shouldQuit = false;
        private ITransferTask _currentTask;
        private ThreadSafeEventWrapper<TaskEndedEventArgs> _taskEnded = new ThreadSafeEventWrapper<TaskEndedEventArgs>();
        private ThreadSafeEventWrapper<ConnectionFailedEventArgs> _connectionFailed = new ThreadSafeEventWrapper<ConnectionFailedEventArgs>();

        private readonly ILoggedUserContext _userContext;
        protected readonly ILogger _logger;


        public TransferTasksQueue(ILoggedUserContext userContext, TasksQueueTransferSession parentSession, ILogger logger)
        {
            if (parentSession == null) throw new ArgumentNullException("parentSession");
            _parentSession = parentSession;
            _logger = logger;
            _userContext = userContext;
        }

        /// <summary>
        /// Counts waiting tasks only; the dequeued running task is not included.
        /// </summary>
        public int TaskLeft
        {
            get { return _queue.Count; }
        }

        /// <summary>
        /// An exception from one pass, such as GetTransferSession throwing, is logged and the loop
        /// goes on. It ends only on quit or when the user's auth token is cancelled.
        /// </summary>
        public void StartTasksProcessingLoop()
        {
            while(!_shouldQuit && !_userContext.UserAuthToken.Token.IsCancellationRequested)
            {
                try
                {
                    StartTasks();
                }
                catch(Exception e)
                {
                    _logger.Error(e);
                }
            }
        }

        /// <summary>
        /// The remote session is fetched before _queueLock is taken.
        /// </summary>
        public void StartTasks()
        {
            IRemoteActionSession transferSession = _parentSession.GetTransferSession();

            lock(_queueLock)
            {
                // While idle, a still-connected session is broken and replaced through the parent.
                // CurrentTaskInfo reports null, and Wait releases _queueLock so Add can enqueue.
                // The condition is re-checked after each wake, because StopAllAndQuit also pulses
                // with an empty queue.
                while(_queue.Count == 0 && !_shouldQuit)
                {
                    transferSession = RenewSessionIfConnected(transferSession);

                    lock(_currentTaskLock)
                    {
                        _currentTask = null;
                    }

                    Monitor.Wait(_queueLock);
                }

                // The token is checked here, after a wake, because the wait loop above does not
                // check it.
                if(_shouldQuit || _userContext.UserAuthToken.Token.IsCancellationRequested)
                {
                    return;
                }

                // Removing the dequeued task from the path index keeps FindFirstWaiting limited to
                // tasks still waiting.
                lock(_currentTaskLock)
                {
                    _currentTask = _queue.Dequeue();

                    // This handler stays attached until OnTaskEnded removes it.
                    _currentTask.ConnectionFailed += new EventHandler<ConnectionFailedEventArgs>(_currentTask_ConnectionFailed);

                    IList<ITransferTask> transferTaskList = _searchAccel[_currentTask.LocalPath];
                    transferTaskList.Remove(_currentTask);

                    if(transferTaskList.Count == 0)
                    {
                        _searchAccel.Remove(_currentTask.LocalPath);
                    }
                }
            }

            try
            {

                // Tasks flagged for a fresh session get a new one, but only if the current one is
                // still connected.
                if (_currentTask.NeedsNewSession)
                {
                    _logger.Info("{message}", "Needs new session - rsync");
                    transferSession = RenewSessionIfConnected(transferSession);
                   
                }
                // Start runs to completion on this thread. Whatever the outcome, TaskEnded is
                // raised and the task is marked Left; a failed task is also stopped.
                _currentTask.Start(transferSession);
               
                OnTaskEnded(new TaskEndedEventArgs(_currentTask));
                ((AbstractTransferTask)_currentTask).OnQueueStatusChanged(QueueStatus.Left);
            }
            catch(System.Security.Cryptography.CryptographicException e)
            {
                _logger.Error(e, "{localPath}{progress}", _currentTask?.LocalPath.FullPath, _currentTask?.Progress);
                Exception exc = new Exception("Invalid encryption key. Import a correct key.");
                // A cryptographic failure is reported to listeners as a message about the
                // encryption key instead of the raw exception.
                OnTaskEnded(new TaskEndedEventArgs(_currentTask, exc));
                _currentTask.Stop();
                ((AbstractTransferTask)_currentTask).OnQueueStatusChanged(QueueStatus.Left);
            }
            catch(Exception e)
            {
                _logger.Error(e, "{localPath}{progress}", _currentTask?.LocalPath.FullPath, _currentTask?.Progress);

                OnTaskEnded(new TaskEndedEventArgs(_currentTask, e));
                _currentTask.Stop();
                ((AbstractTransferTask)_currentTask).OnQueueStatusChanged(QueueStatus.Left);
            }
        }

        /// <summary>
        /// A session that is not Connected is returned unchanged.
        /// </summary>
        private IRemoteActionSession RenewSessionIfConnected(IRemoteActionSession nextSession)
        {
            if (nextSession.ConnectionState == ConnectionState.Connected)
            {
                RenewSession(ref nextSession);
            }
            return nextSession;
        }

        /// <summary>
        /// The old session is broken before the parent is asked for one, so the parent sees it as
        /// ended and can supply a new one.
        /// </summary>
        private void RenewSession(ref IRemoteActionSession nextSession)
        {
            nextSession.Break();
            nextSession = _parentSession.GetTransferSession();
        }

        void _currentTask_ConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
            OnConnectionFailed(e);
        }

        /// <summary>
        /// The pulse wakes a StartTasks call blocked on an empty queue so it sees the quit flag and
        /// returns.
        /// </summary>
        public void StopAllAndQuit(TransferTaskStopMethod taskStopMethod)
        {
            lock(_queueLock)
            {
                StopAll(taskStopMethod);
                _shouldQuit = true;
                Monitor.PulseAll(_queueLock);
            }
        }

        /// <summary>
        /// PulseAll wakes the consumer if it is waiting on an empty queue.
        /// </summary>
        public void Add(ITransferTask task)
        {
            lock(_queueLock)
            {
                _queue.Enqueue(task);

                if(!_searchAccel.ContainsKey(task.LocalPath))
                {
                    _searchAccel[task.LocalPath] = new List<ITransferTask>();
                }

                _searchAccel[task.LocalPath].Add(task);

                Monitor.PulseAll(_queueLock);             
            }
        }

        public void Pause()
        {
            DoActionOnAllTasks(task => task.Pause());
        }

        public void Resume()
        {
            DoActionOnAllTasks(task => task.Resume());
        }

        /// <summary>
        /// With Stop, every task is stopped, but Left is sent only to tasks whose Id differs from a
        /// non-null running task. The running task gets Left from StartTasks once its Start
        /// returns. With Hibernate, every task, including the running one, is hibernated and marked
        /// Left.
        /// </summary>
        public void StopAll(TransferTaskStopMethod taskStopMethod)
        {
            lock(_queueLock)
            {
                switch(taskStopMethod)
                {
                    case TransferTaskStopMethod.Stop:
                        DoActionOnAllTasks(task => { task.Stop();
                            if(_currentTask != null && _currentTask.Id != task.Id) ((AbstractTransferTask)task).OnQueueStatusChanged(QueueStatus.Left);
                        }); 
                            break;
                    case TransferTaskStopMethod.Hibernate:
                        DoActionOnAllTasks(task => { task.Hibernate(); ((AbstractTransferTask)task).OnQueueStatusChanged(QueueStatus.Left); }); 
                            break;
                }
                // The queue and the index are cleared together. The running task is not in either,
                // so it is affected only through the action above.
                _queue.Clear();
                _searchAccel.Clear();
            }
        }

        /// <summary>
        /// Waiting tasks are handled under _queueLock, which re-enters harmlessly when StopAll
        /// already holds it. The running task is then handled from a copy of the reference, so the
        /// action does not run while _currentTaskLock is held.
        /// </summary>
        private void DoActionOnAllTasks(ActionOnTask action)
        {
            lock(_queueLock)
            {
                foreach(var task in _queue)
                {
                    action(task);
                }
            }

            ITransferTask currentTask;
            lock(_currentTaskLock)
            {
                currentTask = _currentTask;
            }
            if(currentTask != null)
            {
                action(currentTask);
            }
        }

        public ITransferTask CurrentTaskInfo
        {
            get
            {
                lock(_currentTaskLock)
                {
                    return _currentTask;
                }
            }
        }
       
        /// <summary>
        /// A null path scans the whole queue in order. A path narrows the scan to the tasks waiting
        /// on that path, and an unknown path returns null without calling match. The running task
        /// is never searched.
        /// </summary>
        public ITransferTask FindFirstWaiting(Predicate<ITransferTask> match, IBardLocalPath localPathAcceleration)
        {
            lock(_queueLock)
            {
                if(localPathAcceleration == null)
                {
                    return FindInCollection(_queue, match);
                }
                else if(_searchAccel.ContainsKey(localPathAcceleration))
                {
                    var taskList = _searchAccel[localPathAcceleration];
                    return FindInCollection(taskList, match);
                }
                else
                {
                    return null;
                }
            }
        }

        private ITransferTask FindInCollection(IEnumerable<ITransferTask> collection, Predicate<ITransferTask> match)
        {
            foreach(var task in collection)
            {
                if(match(task))
                {
                    return task;
                }
            }
            return null;
        }

        public event EventHandler<TaskEndedEventArgs> TaskEnded
        {
            add {_taskEnded.AddHandler(value); }
            remove { _taskEnded.RemoveHandler(value); }
        }

        /// <summary>
        /// Removes the ConnectionFailed handler that StartTasks attached when the task was
        /// dequeued, so an ended task no longer reports connection failures.
        /// </summary>
        private void OnTaskEnded(TaskEndedEventArgs e)
        {
            e.Task.ConnectionFailed -= _currentTask_ConnectionFailed;
            _taskEnded.Raise(this, e);
        }

        public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed
        {
            add { _connectionFailed.AddHandler(value); }
            remove { _connectionFailed.RemoveHandler(value); }
        }

        private void OnConnectionFailed(ConnectionFailedEventArgs e)
        {
            _connectionFailed.Raise(this, e);
        }

    }
}
