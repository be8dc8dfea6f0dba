/*
 * Owns the transfer sessions and the list of queued tasks. There is one download session and two
 * pools of upload sessions, one for backups and one for two-way sync, and SessionCountDeterminer
 * sets the size of each pool at construction. StartTransferSessions starts every session once.
 * AddToQueue routes a task by its Direction, and routes upload tasks further by TransferType. Only
 * tasks a session accepts are recorded in the tasks list. ExecuteTasksImmediately is a separate
 * blocking path: it feeds only the backup pool and waits for the tasks to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.Configuration;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using BackupManagement.TransferTaskManagement;
using System.Threading;
using NLog;
using TransferGroupsComponents;
using Helpers;
using FileBackup;

namespace BackupManagement
{
    public class TransferTasksManager : ITransferTasksManager
    {
        private readonly ITokenRepository _tokenRepository;
        /// <summary>
        /// The factory's Updated handler also reaches this list through TasksList and deletes Left
        /// or Rejected tasks from it.
        /// </summary>
        private readonly TransferTasksList _tasksList;
        private readonly TasksQueueTransferSession _downloadSession;
        private readonly TransferSessionsManager _backupUploadSessions;
        private readonly TransferSessionsManager _twoWaySynchUploadSessions;
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IUploadTasksStatistics _statistics;
        /// <summary>
        /// This flag is read and written only under _startSessionLock.
        /// </summary>
        private bool _sessionsStarted;
        private readonly object _startSessionLock = new object();
        /// <summary>
        /// This lock stops two ExecuteTasksImmediately batches from handing tasks to sessions at
        /// the same time.
        /// </summary>
        private readonly object _uploadLock = new object();
        private readonly ILoggedUserContext _userContext;
        private readonly System.IO.StreamWriter _testWriter;

        public ITransferTasksList TasksList => _tasksList;
        public TransferSessionsManager BackupsUploadSessions => _backupUploadSessions;

        protected readonly ILogger _logger;
        public TransferTasksManager(ILoggedUserContext userContext, ProfileConfiguration settings, IRSyncConnector rsyncConnector, IUploadTasksStatistics statistics,
            ITokenRepository tokenRepository, SessionCountDeterminer sessionCountDeterminer, ILogger logger)
        {
            _rsyncConnector = rsyncConnector;
            _userContext = userContext;
            _tokenRepository = tokenRepository;
            // A single download session serves every download task.
            _downloadSession = new SingleActionTasksQueueTransferSession(userContext, new DownloadTransferSessionController(_rsyncConnector), true, _userContext.GetLogger());
            _backupUploadSessions = new TransferSessionsManager(CreateUploadSessionList(sessionCountDeterminer.BackupSessionCount));
            _twoWaySynchUploadSessions = new TransferSessionsManager(CreateUploadSessionList(sessionCountDeterminer.TwoWaySynchSessionsCount));
            _statistics = statistics;
            _logger = logger;
            _tasksList = new TransferTasksList(settings);
            _testWriter = System.IO.StreamWriter.Null;
        }
        
        private IList<UploadTasksQueueTransferSession> CreateUploadSessionList(int n)
        {
            // Repeat only fixes how many elements there are. Each element calls
            // InitUploadTransferSession, so n = 2 gives two separate sessions, each with its own
            // controller. A count of 0 gives an empty pool.
            return Enumerable.Repeat(0, n).Select(_ => InitUploadTransferSession()).ToList();
        }

        private UploadTasksQueueTransferSession InitUploadTransferSession()
        {
            UploadTasksQueueTransferSession session = new UploadTasksQueueTransferSession(_userContext, new UploadTransferSessionController(_rsyncConnector), true, _userContext.GetLogger());
            session.UploadSessionStopped += (object sender, UploadSessionStoppedEventArgs args) =>
            {
                // Any stop invalidates all tokens. Statistics are updated only when the stop came
                // from the user or from an error.
                _tokenRepository.InvalidateTokens();
                if (args.UserOrErrorCall)
                {
                    _statistics.OnUploadSessionStopped();
                }
            };
            return session;
        }

        private void ExecuteBackupsSessions(Action<TasksQueueTransferSession> actionToExecute)
        {
            foreach (UploadTasksQueueTransferSession uploadTasksQueueTransferSession in _backupUploadSessions.sessions)
            {
                actionToExecute(uploadTasksQueueTransferSession);
            }
        }

        private void ExecuteTwoWaySynchSessions(Action<TasksQueueTransferSession> actionToExecute)
        {
            foreach (UploadTasksQueueTransferSession uploadTasksQueueTransferSession in _twoWaySynchUploadSessions.sessions)
            {
                actionToExecute(uploadTasksQueueTransferSession);
            }
        }

        public void StartTransferSessions()
        {
            lock(_startSessionLock)
            {
                // The lock and flag together make a second call throw, even from another thread.
                // The flag is set before the sessions start, so a failure part way through still
                // blocks a retry.
                if (_sessionsStarted)
                {
                    throw new InvalidOperationException("You can start transfer sessions just once!");
                }
                _sessionsStarted = true;
                _downloadSession.StartProcessingTasks();
                ExecuteBackupsSessions(x => x.StartProcessingTasks());
                ExecuteTwoWaySynchSessions(x => x.StartProcessingTasks());
            }
        }

        public bool ExistsInDownloadQueue(Predicate<ITransferTask> taskPredicate)
        {
            return _downloadSession.ExistsInQueue(taskPredicate);
        }

        /// <summary>
        /// Blocks the caller, polling once a second, until every task a session accepted is
        /// Completed or Stopped; a refused task is not waited for, and keeps its Waiting status.
        /// </summary>
        public void ExecuteTasksImmediately(List<IUploadTransferTask> transferTasks)
        {
            if (transferTasks.Count == 0) return;
            
            var addedTasks = new List<IUploadTransferTask>();
            lock(_uploadLock)
            {
                foreach (IUploadTransferTask task in transferTasks)
                {
                    // These tasks go only to backup sessions, whatever their TransferType. Unlike
                    // tasks added through AddToQueue, they are not recorded in the tasks list.
                    if (_backupUploadSessions.GetNextSession().Add(task))
                        addedTasks.Add(task);
                }
            }
            while (true) //wait until all tasks have finished
            {
                // Status is first checked after one second, so the caller always waits at least a
                // second. If no session accepted a task, All returns true on the empty list and
                // the loop ends after that first second.
                Thread.Sleep(1000);
                if (addedTasks.All(t => t.Status == TransferStatus.Completed || t.Status == TransferStatus.Stopped))
                    break;
            }
        }

        /// <summary>
        /// Do not use this method directly, only in TaskQueueTransferSession.
        /// </summary>
        internal UploadTasksQueueTransferSession GetSessionForUpload(IUploadTransferTask transferTask)
        {
            // Backup tasks go to the backup pool and Sync tasks to the two-way pool. Any other
            // value throws.
            switch (transferTask.TransferType)
            {
                case TransferType.Backup:
                    return _backupUploadSessions.GetNextSession();
                case TransferType.Sync:
                    return _twoWaySynchUploadSessions.GetNextSession();
                default:
                    throw new ApplicationException("unknown transfer type");
            }
        }

        private bool AddToQueueInternal(ITransferTask transferTask)
        {
            bool added = false;
            // Tasks with neither direction, and upload tasks that do not implement
            // IUploadTransferTask, fall through with added still false.
            if (transferTask.Direction == TransferDirection.Download)
            {
                added = _downloadSession.Add(transferTask);
            }
            else if (transferTask.Direction == TransferDirection.Upload)
            {
                if (transferTask is IUploadTransferTask uploadTask)
                {
                    // The token check and the add both run under the repository's lock, so other
                    // code that holds that lock cannot run between them.
                    lock(_tokenRepository.Locker)
                    {
                        // An invalid token makes the method return false without raising an error.
                        if (transferTask.Token.IsValid)
                        {
                            UploadTasksQueueTransferSession session = GetSessionForUpload(uploadTask);
                            added = session.Add(transferTask);
                        }
                    }
                }
            }

            // Only accepted tasks enter the list. A refused task stays out of it, and the caller
            // sees only false.
            if (added)
            {
                _tasksList.Add(new[] { transferTask });
            }

            return added;
        }

        public bool AddToQueue(ITransferTask transferTask)
        {
            return AddToQueueInternal(transferTask);
        }
        public ITransferToken GetUploadToken()=>_tokenRepository.GetUploadToken();
    }
}
