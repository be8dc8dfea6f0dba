/*
 * Routes transfer tasks to worker sessions and controls how long those sessions run. There is one
 * shared download session and two pools of upload sessions, one for backup tasks and one for
 * two-way sync tasks, each sized by SessionCountDeterminer. AddToQueue attaches crash-recovery
 * info to a task. It then sends the task to the download session or, if the task's token is still
 * valid, to the next session of the pool that matches its transfer type. Each accepted task is
 * recorded in the tasks list. StartTransferSessions must run before sessions process work, and
 * Shutdown hibernates and joins each session before disposing the tasks list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BackupManagement.TransferTaskManagement;
using BackupManagement.TransferTasks;
using CoreStructure.Configuration;
using CoreStructure.CrashRecovery;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;
using TransferGroupsComponents;

namespace BackupManagement
{
    public class TransferTasksManager : ITransferTasksManager
    {
        private readonly ICrashRecoveryManager _crashRecoveryManager;
        private readonly ITokenRepository _tokenRepository;
        private readonly TransferTasksList _tasksList;
        private readonly TasksQueueTransferSession _downloadSession;
        private readonly TransferSessionsManager _backupUploadSessions;
        private readonly TransferSessionsManager _twoWaySynchUploadSessions;
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IUploadTasksStatistics _statistics;
        /// <summary>
        /// Set by StartTransferSessions and cleared by Shutdown, both under _startSessionLock. It
        /// stops sessions from being started twice or shut down while not running.
        /// </summary>
        private bool _sessionsStarted;
        private readonly ILoggedUserContext _userContext;
        private readonly StreamWriter _testWriter;
        protected readonly ILogger _logger;

        public ITransferTasksList TasksList
        {
            get { return _tasksList; }
        }

        public ITransferSession DownloadSession
        {
            get { return _downloadSession; }
        }

        public ITransferSession UploadSession
        {
            // Always returns null; upload tasks go to the backup and two-way sync pools.
            get { return null; }
        }

        public TransferSessionsManager BackupsUploadSessions
        {
            get { return _backupUploadSessions; }
        }

        public TransferTasksManager(ILoggedUserContext userContext,
                                    ProfileConfiguration settings,
                                    ICrashRecoveryManager crashRecovery,
                                    IRSyncConnector rsyncConnector,
                                    IUploadTasksStatistics statistics,
                                    ITokenRepository tokenRepository,
                                    SessionCountDeterminer sessionCountDeterminer,
                                   ILogger logger)
        {
            // The connector, user context and token repository must be assigned before the pools
            // are built, because InitUploadTransferSession reads them. _statistics can be set
            // later because the stop handler reads it only when the event fires.
            _rsyncConnector = rsyncConnector;
            this._userContext = userContext;
            this._tokenRepository = tokenRepository;
            _downloadSession = new SingleActionTasksQueueTransferSession(userContext, new DownloadTransferSessionController(_rsyncConnector), true, _userContext.GetLogger());
            _backupUploadSessions = new TransferSessionsManager(CreateUploadSessionList(sessionCountDeterminer.backupSessionCount));
            _twoWaySynchUploadSessions = new TransferSessionsManager(CreateUploadSessionList(sessionCountDeterminer.twoWaySynchSessionsCount));
            _statistics = statistics;
            _logger = logger;
            _tasksList = new TransferTasksList(settings);

            _crashRecoveryManager = crashRecovery;
            _testWriter = StreamWriter.Null;
        }

        private IList<UploadTasksQueueTransferSession> CreateUploadSessionList(int n)
        {
            // Enumerable.Repeat only supplies n placeholders, and each one is mapped to a new
            // session. ToList builds the sessions once, so n = 2 gives two distinct sessions and n
            // = 0 gives an empty pool. A negative n makes Repeat throw
            // ArgumentOutOfRangeException.
            return Enumerable.Repeat(0, n).Select(_ => InitUploadTransferSession()).ToList();
        }

        private UploadTasksQueueTransferSession InitUploadTransferSession()
        {
            var session = new UploadTasksQueueTransferSession(_userContext, new UploadTransferSessionController(_rsyncConnector), true, _userContext.GetLogger());

            // Any stop of this session invalidates the repository's tokens. Statistics are told of
            // the stop only when args.UserOrErrorCall is true.
            session.UploadSessionStopped += (_, args) =>
            {
                this._tokenRepository.InvalidateTokens();
                if (args.UserOrErrorCall)
                    _statistics.OnUploadSessionStopped();
            };

            session.TasksAdded += _uploadSession_TaskAdded;

            return session;
        }

        void _uploadSession_TaskAdded(object sender, TransferTasksAddedEventArgs args)
        {
            foreach (var task in args.Tasks)
            {
                // Tasks that are not UploadTransferTask are skipped. Each upload task is
                // registered with its own transfer group as soon as a session accepts it.
                var uploadTask = task as UploadTransferTask;
                if (uploadTask != null)
                    uploadTask.TransferGroup.AddTransferTask(uploadTask);
            }
        }

        private void ExecuteBackupsSessions(Action<TasksQueueTransferSession> actionToExecute)
        {
            foreach (var session in _backupUploadSessions.sessions)
            {
                actionToExecute(session);
            }
        }

        private void ExecuteTwoWaySynchSessions(Action<TasksQueueTransferSession> actionToExecute)
        {
            foreach (var session in _twoWaySynchUploadSessions.sessions)
            {
                actionToExecute(session);
            }
        }

        private readonly object _startSessionLock = new object();
        /// <summary>
        /// Starts the download session, then each backup session, then each two-way sync session. A
        /// second call made before Shutdown throws InvalidOperationException. The flag is set
        /// before any session starts, so a failure part-way still counts as started.
        /// </summary>
        public void StartTransferSessions()
        {
            lock(_startSessionLock)
            {
                if (_sessionsStarted)
                    throw new InvalidOperationException(@"You can start transfer sessions just once!");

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
        /// Runs one task on a newly built session with a download controller, apart from the shared
        /// download queue, and returns that session. The handler is attached before the task is
        /// added and started, so no status change is missed.
        /// </summary>
        public ITransferSession ExecuteTaskImmediately(ITransferTask transferTask)
        {
            TasksQueueTransferSession transferSession = new SingleActionTasksQueueTransferSession(_userContext, new DownloadTransferSessionController(_rsyncConnector), _userContext.GetLogger());

            bool stopped = false;

            EventHandler<TransferTaskUpdatedEventArgs> wasUpdated = (sender, e) =>
            {
                TransferStatus ts = e.Task.Status;
                // The stopped flag makes the stop call happen at most once, even if more updates
                // arrive after the first final status.
                if (stopped)
                    return;
                // TRANSFERRED, FAILED and UNCERTAIN_STATUS end the session; any other status
                // leaves it running.
                if (ts == TransferStatus.TRANSFERRED ||
                    ts == TransferStatus.FAILED ||
                    ts == TransferStatus.UNCERTAIN_STATUS)
                {
                    stopped = true;
                    transferSession.StopProcessingTasksAndQuit(TransferTaskStopMethod.Stop);
                }
            };

            transferTask.Updated += wasUpdated;

            transferSession.Add(transferTask);
            transferSession.StartProcessingTasks();

            return transferSession;
        }

        internal UploadTasksQueueTransferSession GetSessionForUpload(IUploadTransferTask transferTask)
        {
            // Backup tasks and two-way sync tasks each take a session from their own pool; any
            // other transfer type throws ApplicationException.
            switch (transferTask.TransferType)
            {
                case TransferType.BACKUP_PROCESS:
                    return _backupUploadSessions.GetNextSession();
                case TransferType.TWO_WAY_SYNCH:
                    return _twoWaySynchUploadSessions.GetNextSession();
                default:
                    throw new ApplicationException("unknown transfer type");
            }
        }

        private bool AddToQueueInternal(ITransferTask transferTask)
        {
            // Some tasks are never queued and make the method return false: those whose direction
            // is neither DOWNLOAD nor UPLOAD, and upload tasks that do not implement
            // IUploadTransferTask.
            bool enqueued = false;
            if (transferTask.Direction == TransferDirection.DOWNLOAD)
            {
                enqueued = this._downloadSession.Add(transferTask);
            }
            else if (transferTask.Direction == TransferDirection.UPLOAD)
            {
                IUploadTransferTask uploadTask = transferTask as IUploadTransferTask;
                if (uploadTask != null)
                {
                    // The token check and the enqueue both happen while the repository's Locker is
                    // held, so other holders of that lock cannot run between them. An invalid
                    // token leaves enqueued false.
                    lock (_tokenRepository.Locker)
                    {
                        if (transferTask.Token.IsValid)
                            enqueued = GetSessionForUpload(uploadTask).Add(transferTask);
                    }
                }
            }

            // Only tasks that a session accepted are added to the tasks list.
            if (enqueued)
                _tasksList.Add(transferTask);

            return enqueued;
        }

        public bool AddToQueue(ITransferTask transferTask)
        {
            // A new task first gets the chance to create its own recovery info with the crash
            // recovery manager.
            transferTask.SuggestCreatingRecoveryInfo(_crashRecoveryManager);
            return AddToQueueInternal(transferTask);
        }

        public bool AddToQueue(ITransferTask transferTask, ICrashRecoveryInfo transferTaskRecoveryInfo, ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // A task being restored is bound to its existing recovery info and handle instead of
            // creating new ones.
            transferTask.RebindRecoveryInfo(transferTaskRecoveryInfo, crashRecoveryHandle, _crashRecoveryManager);
            return AddToQueueInternal(transferTask);
        }

        public ITransferToken GetUploadToken()
        {
            return _tokenRepository.GetUploadToken();
        }

        /// <summary>
        /// Throws if the sessions are not started. Each session is told to hibernate and is then
        /// joined before the next one is touched. So shutdown waits in turn for the download
        /// session, each backup session and each two-way sync session. The tasks list is disposed
        /// after the lock is released.
        /// </summary>
        public void Shutdown()
        {
            _logger.Info("Shutdown TTM");
            lock (_startSessionLock)
            {
                if (!_sessionsStarted)
                    throw new InvalidOperationException(@"Sessions already stopped!");

                _sessionsStarted = false;
                _downloadSession.StopProcessingTasksAndQuit(TransferTaskStopMethod.Hibernate);
                _downloadSession.Join();
                ExecuteBackupsSessions(x =>
                                    {
                                        x.StopProcessingTasksAndQuit(TransferTaskStopMethod.Hibernate);
                                        x.Join();
                                    });

                ExecuteTwoWaySynchSessions(x =>
                {
                    x.StopProcessingTasksAndQuit(TransferTaskStopMethod.Hibernate);
                    x.Join();
                });
            }

            _tasksList.Dispose();
        }
    }
}
