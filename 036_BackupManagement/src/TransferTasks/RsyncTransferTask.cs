/*
 * Base for transfer tasks that run remote actions on a session, with pause, resume, stop,
 * hibernate and retries layered on top. Start stores the session and moves the task from Waiting
 * to Processing. It then raises SynchronizationLockAcquired and loops in TryTransfer over the
 * abstract TrySingleTransfer. PerformRSyncAction runs the action held in
 * CurrentlyProcessedRSyncAction and feeds its progress and the session state back into the task,
 * and the OnCompleted and OnOmitted methods set the final status. All mutable state is guarded by
 * _fullLock, which is also the monitor that paused transfer threads wait on.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Exceptions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using MiddleLayer.Crypt.Exceptions;
using RsyncCommunication;
using RsyncCommunication.TransferRates;
using System;
using System.IO;
using System.Net;
using System.Threading;
using NLog;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks {
    public abstract class RsyncTransferTask : AbstractTransferTask, IDisposable {
        private readonly IInternetConnectionChronServant _retryManager;
        protected ISynchronizationDatabaseHandlesManager SynchHandlesManager { get; }

        protected IRemoteAction CurrentlyProcessedRSyncAction {
            get {
                lock (_fullLock) {
                    return _currentlyProcessedRSyncAction;
                }
            }
            set {
                lock (_fullLock) {
                    _currentlyProcessedRSyncAction = value;
                }
            }
        }

        public Exception LastException { get; protected set; }

        public override float Progress {
            get {
                lock (_fullLock) {
                    return _progress;
                }
            }
        }

        /// <summary>
        /// Read live from the injected transfer rate object rather than from a stored value.
        /// </summary>
        public override float Bitrate {
            get {
                lock (_fullLock) {
                    return _transferRate.KilobytesPerSecond;
                }
            }
        }

        /// <summary>
        /// Read under the lock because OnCompletedSuccessfully writes it inside the lock.
        /// </summary>
        public override DateTime CompletionDate {
            get {
                lock (_fullLock) {
                    return base.CompletionDate;
                }
            }
        }

        /// <summary>
        /// A pause is reported on top of _status unless the task is cancelled; DoStop clears
        /// _paused, so a hibernated task reports Hibernated.
        /// </summary>
        public override TransferStatus Status {
            get {
                lock (_fullLock) {
                    if (_paused && _status != TransferStatus.Cancelled)
                        return TransferStatus.Paused;
                    return _status;
                }
            }
        }

        private readonly ThreadSafeEventWrapper<TransferTaskDisposedEventArgs> _disposed = new ThreadSafeEventWrapper<TransferTaskDisposedEventArgs>();
        private readonly ThreadSafeEventWrapper<SynchronizationLockAcquiredEventArgs> _synchronizationLockAcquired = new ThreadSafeEventWrapper<SynchronizationLockAcquiredEventArgs>();
        private readonly ThreadSafeEventWrapper<ConnectionFailedEventArgs> _connectionFailed = new ThreadSafeEventWrapper<ConnectionFailedEventArgs>();
        /// <summary>
        /// Guards every state field below and is the monitor for Monitor.Wait in WaitWhilePaused
        /// and for the PulseAll calls in Resume and DoStop.
        /// </summary>
        private readonly object _fullLock = new object();
        private bool _paused;
        private float _progress;
        private float _lastBitrate;
        private IRemoteAction _currentlyProcessedRSyncAction;
        private IRemoteActionSession _rsyncSession;
        private TransferStatus _status;
        private ITransferRate _transferRate;

        /// <summary>
        /// The task starts in Waiting, the only state RsyncPrepare accepts, and keeps the sentinel
        /// completion date until OnCompletedSuccessfully stamps a real one.
        /// </summary>
        internal RsyncTransferTask(CymeVelLocalPath localPath, RemoteElementInformation remoteElement, TransferAction action, IInternetConnectionChronServant retryManager,
            ISynchronizationDatabaseHandlesManager dbHandles, IUploadTasksStatistics statistics, ILoggedUserContext context, int trialNumber, ITransferRate transferRate, ILogger logger)
                : base(localPath, remoteElement, action, trialNumber, DateTime.Now, statistics, context, logger) {
            LastException = null;
            CompletionDate = TransferTaskContants.NullCompletionDate;
            _progress = 0;
            _lastBitrate = 0;
            _status = TransferStatus.Waiting;
            ExtendedState = ExtendedTTStates.Waiting;
            _retryManager = retryManager;
            SynchHandlesManager = dbHandles;
            _transferRate = transferRate;
        }

        /// <summary>
        /// The session is stored before any check so that Stop, Pause and Hibernate can reach it. A
        /// task that was already stopped or hibernated returns from RsyncPrepare without doing
        /// anything. Any exception from the lock event or the transfer breaks the session before
        /// being rethrown. An UploadCancelledException only breaks the session and returns.
        /// </summary>
        public override void Start(IRemoteActionSession transferSession) {
            _rsyncSession = transferSession;

            if (UserCancelled) {
                Stop();
                return;
            }

            if (RsyncPrepare() == false)
                return;

            bool wasCancelled = false;

            try {
                OnSynchronizationLockAcquired(new SynchronizationLockAcquiredEventArgs());

                try {
                    TryTransfer();
                }
                catch (UploadCancelledException) {
                    wasCancelled = true;
                }
            }
            catch (Exception) {
                RsyncShutdown();
                throw;
            }

            if (wasCancelled) {
                RsyncShutdown();
                return;
            }
        }

        protected abstract void TrySingleTransfer();

        protected abstract bool UserCancelled { get; }

        /// <summary>
        /// The session is paused under the lock, and OnUpdated is raised after the lock is
        /// released, as in every state change here.
        /// </summary>
        public override void Pause() {
            lock (_fullLock) {
                if (_rsyncSession != null)
                    _rsyncSession.Pause();

                _paused = true;
            }

            OnUpdated();
        }

        public override void Resume() {
            lock (_fullLock) {
                // The session paused in Pause is resumed too; after a stop _paused is already
                // false, so a stopped session stays stopped.
                if (_paused && _rsyncSession != null)
                    _rsyncSession.Resume();

                _paused = false;
                Monitor.PulseAll(_fullLock);
            }

            OnUpdated();
        }

        /// <summary>
        /// Leaves the task Cancelled and stops the session; Hibernate below takes the same path but
        /// only pauses the session.
        /// </summary>
        public override void Stop() {
            DoStop(TransferStatus.Cancelled, a => _rsyncSession.Stop());
        }

        public override void Hibernate() {
            DoStop(TransferStatus.Hibernated, a => _rsyncSession.Pause());
        }

        /// <summary>
        /// Retries TrySingleTransfer until it succeeds, the user cancels, or a failure is final.
        /// After a connection failure it retries whenever WaitForConnectionIfNecessary allows and
        /// resets the counter to int.MaxValue. An encryption failure grants exactly one more
        /// attempt: the counter is set to 1, the next pass drops it to 0, and a second encryption
        /// failure ends the loop and is thrown. Any other exception is rethrown at once.
        /// </summary>
        private void TryTransfer() {
            bool retry;
            int connectionRetriesAvailable = int.MaxValue;
            bool shouldLogConnectionError = true;
            Exception previousException = null;

            do {

                connectionRetriesAvailable--;
                retry = false;

                try {
                    // A retry after Pause blocks here until Resume or a stop clears the flag.
                    WaitWhilePaused();

                    if (UserCancelled) {
                        Stop();
                        return;
                    }

                    // Counts every attempt, retries included.
                    TrialNumber++;
                    TrySingleTransfer();
                    previousException = null;
                }
                catch (Exception ex) {
                    if (IsEncryptionProblem(ex)) {
                        retry = true;
                        if (IsEncryptionProblem(previousException) == false)
                            connectionRetriesAvailable = 1;
                    }
                    else if (IsConnectionProblem(ex, raiseEvent: true)) {
                        retry = WaitForConnectionIfNecessary(ex, ref shouldLogConnectionError);
                        connectionRetriesAvailable = int.MaxValue;
                    } else {
                        throw;
                    }

                    previousException = ex;

                }
            }
            while (retry && connectionRetriesAvailable > 0);
            // Reached with a stored exception when a retry was refused: a connection failure while
            // cancelling or hibernating, or a second encryption failure in a row.
            if (previousException != null)
                throw previousException;
        }

        /// <summary>
        /// Does nothing once the task is Completed, Hibernated or Cancelled, so the first terminal
        /// state wins. The stopper runs only when a session exists. Clearing _paused and pulsing
        /// wakes any thread in WaitWhilePaused.
        /// </summary>
        private void DoStop(TransferStatus newStatus, Action<TransferStatus> rsyncSessionStopper) {
            lock (_fullLock) {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated ||
                                        Status == TransferStatus.Cancelled)
                    return;

                TransferStatus prevStatus = Status;

                _status = newStatus;
                if (_rsyncSession != null)
                    rsyncSessionStopper(prevStatus);

                _paused = false;
                Monitor.PulseAll(_fullLock);
            }
            OnUpdated();
        }

        /// <summary>
        /// Moves Waiting to Processing once. A false result means the task was stopped or
        /// hibernated before it began; any other state, such as a second Start, throws.
        /// </summary>
        private bool RsyncPrepare() {
            lock (_fullLock) {
                if (_status != TransferStatus.Waiting) {
                    if (_status == TransferStatus.Cancelled || _status == TransferStatus.Hibernated) {
                        return false;
                    }
                    throw new NotAllowedInCurrentTaskStateException();
                }
                _status = TransferStatus.Processing;
            }

            OnUpdated();
            return true;
        }

        /// <summary>
        /// Rechecks the flag after each wake, since Pause can set it again before this thread gets
        /// the lock back.
        /// </summary>
        private void WaitWhilePaused() {
            lock (_fullLock) {
                while (_paused)
                    Monitor.Wait(_fullLock);
            }
        }

        /// <summary>
        /// Because the flag is cleared through ref, only the first connection error in one
        /// TryTransfer call is logged. A cancelled or hibernated task gets false. A paused task
        /// gets true without waiting, because WaitWhilePaused holds the next attempt. Otherwise the
        /// method blocks until the retry manager sees a live connection and then rechecks the
        /// status. With no retry manager, or on an InvalidOperationException, it gives up.
        /// </summary>
        protected virtual bool WaitForConnectionIfNecessary(Exception connectionException, ref bool shouldLogConnectionError) {

            if (shouldLogConnectionError)
                _logger.Error(connectionException);

            shouldLogConnectionError = false;

            try {
                if (Status == TransferStatus.Cancelled || Status == TransferStatus.Hibernated) {
                    return false;
                }

                if (Status != TransferStatus.Paused) {
                    if (_retryManager == null)
                        return false;
                    _retryManager.WaitUntilConnectionIsAlive();

                    if (Status == TransferStatus.Cancelled || Status == TransferStatus.Hibernated)
                        return false;
                }
                return true;
            }
            catch (InvalidOperationException) {
                return false;
            }
        }

        protected bool IsEncryptionProblem(Exception ex) {
            if (ex is EncryptionFailedException)
                return true;
            return false;
        }

        /// <summary>
        /// Direct connection exceptions count without raising ConnectionFailed. The event fires
        /// only for CannotRetrieveFolderDataException wrapping a web, IO, socket or connection-lost
        /// exception; any other inner exception is not a connection problem.
        /// </summary>
        protected bool IsConnectionProblem(Exception ex, bool raiseEvent) {
            if (ex is RsyncCommunication.Exceptions.ConnectionLostException || ex is RsyncCommunication.Exceptions.ConnectionOpeningException ||
                 ex is System.Net.Sockets.SocketException) {
                return true;
            }
            if (ex is CannotRetrieveFolderDataException) {
                if (ex.InnerException is WebException || ex.InnerException is IOException ||
                     ex.InnerException is System.Net.Sockets.SocketException
                    || ex.InnerException is RsyncCommunication.Exceptions.ConnectionLostException) {
                    if (raiseEvent)
                        OnConnectionFailed(new ConnectionFailedEventArgs());
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Needs both CurrentlyProcessedRSyncAction and the session from Start to be set. Handlers
        /// are attached only for this call. The action is detached, disposed and cleared even when
        /// PerformAction throws.
        /// </summary>
        protected void PerformRSyncAction() {
            _currentlyProcessedRSyncAction.ProgressChanged += rsyncAction_ProgressChanged;
            _rsyncSession.ActionStateChanged += _rsyncSession_ActionStateChanged;

            try {
                _rsyncSession.PerformAction(_currentlyProcessedRSyncAction);
            }
            finally {
                _currentlyProcessedRSyncAction.ProgressChanged -= rsyncAction_ProgressChanged;
                _rsyncSession.ActionStateChanged -= _rsyncSession_ActionStateChanged;
                _currentlyProcessedRSyncAction.Dispose();

                lock (_fullLock) {
                    _currentlyProcessedRSyncAction = null;
                }
            }
        }

        /// <summary>
        /// PerformingAction and unknown states leave ExtendedState as it was.
        /// </summary>
        private void _rsyncSession_ActionStateChanged(object sender, EventArgs e) {
            switch (_rsyncSession.ActionState) {
                case RemoteActionSessionState.CreatingSession:
                    ExtendedState = ExtendedTTStates.Connecting;
                    break;
                case RemoteActionSessionState.EvaluatingStreamSize:
                    ExtendedState = ExtendedTTStates.EvaluatingStreamSize;
                    break;
                case RemoteActionSessionState.TransferingStream:
                    ExtendedState = ExtendedTTStates.Transfering;
                    break;
                case RemoteActionSessionState.PerformingAction:
                    break;
                default:
                    break;
            }
        }

        private void RsyncShutdown() {
            lock (_fullLock) {
                if (_rsyncSession != null)
                    _rsyncSession.Break();
            }
        }

        /// <summary>
        /// Rounded to a whole number, so 42.6 becomes 43. Events are ignored once the task is
        /// Completed or Cancelled, so a late event cannot overwrite the final 100.
        /// </summary>
        private void rsyncAction_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            bool wasUpdateToRaise = false;
            lock (_fullLock) {
                if (Status != TransferStatus.Completed && Status != TransferStatus.Cancelled) {
                    _progress = (float)Math.Round(e.CurrentProgress, 0);
                    wasUpdateToRaise = true;
                }
            }
            if (wasUpdateToRaise) {
                OnUpdated();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Only raises Disposed and releases nothing itself.
        /// </summary>
        public void Dispose() {
            OnDisposed();
        }

        #endregion

        public event EventHandler<TransferTaskDisposedEventArgs> Disposed {
            add { _disposed.AddHandler(value); }
            remove { _disposed.RemoveHandler(value); }
        }
        protected void OnDisposed() {
            _disposed.Raise(this, new TransferTaskDisposedEventArgs(this));
        }

        #region state management

        /// <summary>
        /// A no-op after a terminal state, so a stop that got there first is kept. Otherwise it
        /// stamps the date, forces progress to 100 and raises OnUpdated before OnCompleted.
        /// </summary>
        protected virtual void OnCompletedSuccessfully() {
            lock (_fullLock) {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated ||
                    Status == TransferStatus.Cancelled)
                    return;

                CompletionDate = DateTime.Now;
                _progress = 100;
                _status = TransferStatus.Completed;
                ExtendedState = ExtendedTTStates.Completed;
                _lastBitrate = 0;
            }
            OnUpdated();
            OnCompleted();
        }

        /// <summary>
        /// Ends the task as Cancelled with a Stopped extended state unless it is already terminal.
        /// </summary>
        protected virtual void OnCompletedAbnormally() {
            lock (_fullLock) {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated ||
                    Status == TransferStatus.Cancelled)
                    return;

                _status = TransferStatus.Cancelled;
                ExtendedState = ExtendedTTStates.Stopped;
                _lastBitrate = 0;
            }
            OnUpdated();
        }

        /// <summary>
        /// Unlike the two methods above, this sets Hibernated without any status check, so it also
        /// replaces Completed or Cancelled.
        /// </summary>
        protected virtual void OnOmitted() {
            lock (_fullLock) {
                _status = TransferStatus.Hibernated;
                ExtendedState = ExtendedTTStates.Stopped;
            }
            OnUpdated();
        }

        #endregion

        #region synchronization

        public event EventHandler<SynchronizationLockAcquiredEventArgs> SynchronizationLockAcquired {
            add { _synchronizationLockAcquired.AddHandler(value); }
            remove { _synchronizationLockAcquired.RemoveHandler(value); }
        }

        protected virtual void OnSynchronizationLockAcquired(SynchronizationLockAcquiredEventArgs e) {
            _synchronizationLockAcquired.Raise(this, e);
        }

        #endregion

        #region connection problems

        public override event EventHandler<ConnectionFailedEventArgs> ConnectionFailed {
            add { _connectionFailed.AddHandler(value); }
            remove { _connectionFailed.RemoveHandler(value); }
        }
        protected virtual void OnConnectionFailed(ConnectionFailedEventArgs e) {
            _connectionFailed.Raise(this, e);
        }

        #endregion
    }
}
