using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using NLog;
using Unity.Resolution;
using System.Threading;
using CoreStructure.TransferTasksManagement;
using BackupManagement.TransferTasks.TransferProblemsSolving;
using System.IO;
using GarraNia.Paths;
using Helpers;
using TransferGroupsComponents;
using RsyncCommunication;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication.TransferRates;

namespace BackupManagement.TransferTasks
{
    /// <summary>
    /// Base for transfer tasks driven by a remote action session. All state fields are guarded by
    /// _fullLock, and Monitor.Wait/PulseAll on the same lock is how a paused worker thread is put
    /// to sleep and woken.
    /// </summary>
    public abstract class RsyncTransferTask : AbstractTransferTask, IDisposable
    {
        /// <summary>
        /// Object synchronizing the most of the RsyncTransferTask internal operations 
        /// </summary>
        private readonly object _fullLock = new object();

        /// <summary>
        /// Internet connection chronological servant which handles connection problems. Can be null
        /// </summary>
        private readonly IInternetConnectionChronServant _retryManager = null;

        /// <summary>
        /// Flag indicating if current instance has been paused
        /// </summary>
        private bool _paused = false;

        /// <summary>
        /// Current level of transfer progress. Is a value between 0 and 1.0
        /// </summary>
        private float _progress;

        /// <summary>
        /// Last bitrate of the transfer
        /// </summary>
        private float _lastBitrate;

        /// <summary>
        /// Status of transfer task
        /// </summary>
        private TransferStatus _status;

        /// <summary>
        /// Rate of the transfer
        /// </summary>
        private ITransferRate _transferRate;

        /// <summary>
        /// Object processing a single remote action to be performed
        /// </summary>
        private IRemoteAction _currentlyProcessedRSyncAction = null;

        /// <summary>
        /// The current remote action session instance
        /// </summary>
        private IRemoteActionSession _rsyncSession = null;

        private Helpers.ThreadSafeEventWrapper<TransferTaskDisposedEventArgs> _disposed
            = new Helpers.ThreadSafeEventWrapper<TransferTaskDisposedEventArgs>();

        private Helpers.ThreadSafeEventWrapper<SynchronizationLockAcquiredEventArgs> _synchronizationLockAcquired
            = new Helpers.ThreadSafeEventWrapper<SynchronizationLockAcquiredEventArgs>();

        private Helpers.ThreadSafeEventWrapper<ConnectionFailedEventArgs> _connectionFailed
            = new Helpers.ThreadSafeEventWrapper<ConnectionFailedEventArgs>();

        #region Constructor

        /// <summary>
        /// Every task starts in Waiting with zero progress and no completion date; Start only
        /// proceeds from Waiting, so a task that was stopped or hibernated before it started never
        /// transfers.
        /// </summary>
        internal RsyncTransferTask(IBardLocalPath localPath, RemoteElementInformation remoteElement, TransferAction action, IInternetConnectionChronServant retryManager,
            ISynchronizationDatabaseHandlesManager dbHandles, IUploadTasksStatistics statistics, Helpers.ILoggedUserContext context,
            int trialNumber, ITransferRate transferRate, NLog.ILogger logger, ITransferGroup transferGroup, 
            ISimplifiedUserQueriesFacade simplifiedUserQueriesFacade
            )
         : base(localPath, remoteElement, action, trialNumber, DateTime.Now, statistics, context, logger)
        {
            LastException = null;
            CompletionDate = TransferTaskContants.NullCompletionDate;
            _progress = 0;
            _lastBitrate = 0;
            _status = TransferStatus.Waiting;
            ExtendedState = ExtendedTTStates.Waiting;
            _retryManager = retryManager;
            SynchHandlesManager = dbHandles;
            _transferRate = transferRate;
            TransferGroup = transferGroup;
            this._userQueriesFacade = simplifiedUserQueriesFacade;
        }

        #endregion

        #region FIELDS
        /// <summary>
        /// Handles to database objects
        /// </summary>
        protected ISynchronizationDatabaseHandlesManager SynchHandlesManager { get; private set; }

        /// <summary>
        /// Simple fasade performing collaboration between primary transfer task module and a user
        /// </summary>
        protected readonly ISimplifiedUserQueriesFacade _userQueriesFacade;
        #endregion

        #region ABSTRACT METHODS
        /// <summary>
        /// Perform a single transfer trial
        /// </summary>
        protected abstract void TrySingleTransfer();

        /// <summary>
        /// Abstract or virtual property allowing users of an RsyncTransferTask to check if the user cancelled (or wants to cancel the transfer). 
        /// </summary>
        protected abstract bool UserCancelled { get; }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets exception that stopped the transfer process
        /// </summary>
        public Exception LastException { get; protected set; }

        public override float Progress
        {
            get
            {
                lock (_fullLock)
                {
                    return _progress;
                }
            }
        }

        public override float Bitrate
        {
            get
            {
                lock (_fullLock)
                {
                    return _transferRate.KilobytesPerSecond;
                }
            }
        }

        public override DateTime CompletionDate
        {
            get
            {
                lock (_fullLock)
                {
                    return base.CompletionDate;
                }
            }
        }

        public override TransferStatus Status
        {
            get
            {
                lock (_fullLock)
                {
                    // Paused is reported over the stored status, except once Completed. _paused is
                    // a separate flag, so the stored status stays Transferring while paused and
                    // can be restored just by clearing the flag.
                    if (_paused && _status != TransferStatus.Completed)
                        return TransferStatus.Paused;
                    return _status;
                }
            }
        }

        protected IRemoteAction CurrentlyProcessedRSyncAction
        {
            get
            {
                lock(_fullLock)
                {
                    return this._currentlyProcessedRSyncAction;
                }
            }
            set
            {
                lock (_fullLock)
                {
                    this._currentlyProcessedRSyncAction = value;
                }
            }
        }

        public ITransferGroup TransferGroup { get; private set; }
        #endregion

        #region METHODS
        /// <summary>
        /// The session is stored before the cancellation check so that Stop can reach it. If the
        /// worker is cancelled by the user it breaks the session. Any other exception also breaks
        /// the session and is then rethrown to the caller.
        /// </summary>
        public override void Start(IRemoteActionSession transferSession)
        {
            _rsyncSession = transferSession;

            if (UserCancelled || _userContext.UserAuthToken.Token.IsCancellationRequested)
            {
                // Cancel transfer if requested by the user
                Stop();
                return;
            }

            // False here means the task was already stopped or hibernated; any other state other
            // than Waiting throws.
            if (!RsyncPrepare())
                return;

            bool userCancelled = false;
            try
            {
                OnSynchronizationLockAcquired(new SynchronizationLockAcquiredEventArgs());

                try
                {
                    TryTransfer();
                }
                catch (UploadCancelledException)
                {
                    userCancelled = true;
                }
            }
            catch (Exception)
            {
                RsyncShutdown();
                throw;
            }

            if (userCancelled)
                RsyncShutdown();
        }

        /// <summary>
        /// Try performing remote action
        /// </summary>
        private void TryTransfer()
        {
            bool shouldLogConnectionError = true;

            bool waitingForConnection;
            int trialCount = Int32.MaxValue; //(this is an infinite loop counter)
            
            Exception lastException = null;

            do
            {
                trialCount--;
                waitingForConnection = false;
                try
                {
                    // Blocks the worker here while paused, so each new trial starts only after
                    // Resume or a stop.
                    WaitWhilePaused();

                    if (UserCancelled || _userContext.UserAuthToken.Token.IsCancellationRequested)
                    {
                        // Cancel transfer if requested by the user
                        Stop();
                        return;
                    }

                    // TrialNumber is counted per attempt, including retries after connection
                    // failures.
                    TrialNumber++;
                    TrySingleTransfer();

                    lastException = null;
                }
                catch (Exception ex)
                {
                    // The first encryption failure after a different outcome sets trialCount to 1.
                    // The decrement at the top of the next pass brings it to 0, so only one more
                    // attempt is made. If that attempt also fails with an encryption problem, the
                    // loop ends and the exception is rethrown after it.
                    if (IsEncryptionProblem(ex))
                    {
                        waitingForConnection = true;
                        if (!IsEncryptionProblem(lastException))
                            trialCount = 1;
                    }
                    else if (IsConnectionProblem(ex, true))
                    {
                        _userQueriesFacade?.NotifyNetworkIssue(TransferGroup?.MultiTaskApiId);
                        waitingForConnection = WaitForConnectionIfNecessary(ex, ref shouldLogConnectionError);
                        _logger.Error("{message}{progress}{path}{createDate}",
                            "Network problem while transferring", this.Progress, this.LocalPath.FullPath, this.CreationDate);
                    }
                    else
                        throw;  // Throw the same exception
                    // This is kept so it can be rethrown after the loop when retries ran out or
                    // waiting was refused. A successful trial clears it back to null.
                    lastException = ex;
                }
            }
            while (waitingForConnection && trialCount > 0);

            if (lastException != null)
                throw lastException;

            _userQueriesFacade?.NotifyFileHasBeenSent(TransferGroup?.MultiTaskApiId);
        }

        /// <summary>
        /// Consolidates all status changing attempts
        /// </summary>
        /// <param name="newStatus">New status</param>
        /// <param name="rsyncSessionStopper">Stopping method to change state of rsync session to stopping, pausing. Passes previous status of the rsync action to a given delegate</param>
        private void DoStop(TransferStatus newStatus, Action<TransferStatus> rsyncSessionStopper)
        {
            // Completed, Hibernated and Stopped are terminal, so a second stop or hibernate does
            // nothing. The status is read through Status, so a paused task passes its previous
            // state as Paused to the stopper.
            lock (_fullLock)
            {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated || Status == TransferStatus.Stopped)
                    return;

                TransferStatus prevStatus = Status;

                _status = newStatus; // Even if _status is Paused

                if (_rsyncSession != null)
                    rsyncSessionStopper(prevStatus);

                // The pause flag is cleared and waiters are pulsed so a thread blocked in
                // WaitWhilePaused wakes up. It then sees the new terminal status through
                // UserCancelled or the status checks and exits.
                _paused = false; // Resume additionally after completion of stop
                Monitor.PulseAll(_fullLock);
            }

            OnUpdated();
        }

        public override void Pause()
        {
            // The session is paused first. The worker thread is only blocked at its next
            // WaitWhilePaused, between trials.
            lock (_fullLock)
            {
                if (_rsyncSession != null)
                    _rsyncSession.Pause();

                _paused = true;
            }

            OnUpdated();
        }

        public override void Resume()
        {
            lock (_fullLock)
            {
                // The session paused in Pause is resumed too; after a stop _paused is already
                // false, so a stopped session stays stopped.
                if (_paused && _rsyncSession != null)
                    _rsyncSession.Resume();

                // PulseAll is done while holding the lock; Monitor requires that, otherwise it
                // throws SynchronizationLockException.
                _paused = false;

                // Send signal to all threads waiting in a sleeping mode on _fullLock (in this case only one thread may be waiting)
                Monitor.PulseAll(_fullLock);
            }

            OnUpdated();
        }


        public override void Stop()
        {
            DoStop(TransferStatus.Stopped,  (TransferStatus prevStatus) =>
                                        {
                                            // This is only called when _rsyncSession is non-null,
                                            // because DoStop checks for that under the lock.
                                            _rsyncSession.Stop();
                                        });
        }

        public override void Hibernate()
        {
            // Hibernation pauses the session instead of stopping it, but it still moves the task
            // to a terminal status.
            DoStop(TransferStatus.Hibernated,
                                                (TransferStatus a) =>
                                                {
                                                    _rsyncSession.Pause();
                                                });
        }

        /// <summary>
        /// This is a one-way transition from Waiting to Transferring, done atomically under the
        /// lock so two Start calls cannot both proceed.
        /// </summary>
        private bool RsyncPrepare()
        {
            lock (_fullLock)
            {
                if (_status != TransferStatus.Waiting)
                {
                    if (_status == TransferStatus.Stopped || _status == TransferStatus.Hibernated)
                        return false;
                    throw new NotAllowedInCurrentTaskStateException();
                }

                _status = TransferStatus.Transferring;
            }

            OnUpdated();

            return true;
        }

        private void WaitWhilePaused()
        {
            lock (_fullLock)
            {
                // The loop guards against spurious wakeups and against pulses meant for other
                // state changes.
                while (_paused)
                    Monitor.Wait(_fullLock);
            }
        }

        /// <summary>
        /// Wait for connection if there is such a need
        /// </summary>
        /// <param name="connectionException">Connection exception that was captured (has to be verified if really representing a connection problem</param>
        /// <param name="shouldLogConnectionError">Whether the connection error should be logged; it is reset after logging</param>
        /// <returns>True, if connection problem verified and the connection is now alive. False if there is not a connection problem. Throws an exception when action was aborted after user's request</returns>
        protected virtual bool WaitForConnectionIfNecessary(Exception connectionException, ref bool shouldLogConnectionError)
        {
            if (shouldLogConnectionError)
                _logger.Error(connectionException);
            shouldLogConnectionError = false;

            try
            {
                // A stopped or hibernated task is not retried. Paused returns true without
                // waiting, so the retry loop goes back and blocks in WaitWhilePaused instead.
                if (Status == TransferStatus.Stopped || Status == TransferStatus.Hibernated)
                    return false;

                if (Status != TransferStatus.Paused)
                {
                    // Without a retry manager there is no way to wait for the network, so the
                    // error ends the transfer.
                    if (_retryManager == null)
                    {
                        return false;
                    }

                    _retryManager.WaitUntilConnectionIsAlive();

                    // The status is checked again because the task may have been stopped during
                    // what can be a long wait.
                    if (Status == TransferStatus.Stopped || Status == TransferStatus.Hibernated)
                        return false;
                }

                // Only when everything's allright ...

                return true;
                
            }
            catch(InvalidOperationException)
            {
                // An InvalidOperationException from the wait counts as "do not retry".
                return false;
            }
        }

        protected bool IsEncryptionProblem(Exception ex)
        {
            return (ex is MiddleLayer.Crypt.Exceptions.EncryptionFailedException);
        }

        /// <summary>
        /// Direct socket and connection exceptions return true without raising ConnectionFailed.
        /// The event is raised only for a folder-data failure whose inner cause is network or I/O
        /// related.
        /// </summary>
        protected bool IsConnectionProblem(Exception ex, bool raiseEvent)
        {
            if (ex is RsyncCommunication.Exceptions.ConnectionLostException ||
                ex is RsyncCommunication.Exceptions.ConnectionOpeningException ||
                ex is System.Net.Sockets.SocketException)
                return true;
            else if (ex is CannotRetrieveFolderDataException)
                if (ex.InnerException is System.Net.WebException ||
                ex.InnerException is IOException ||
                ex.InnerException is System.Net.Sockets.SocketException ||
                ex.InnerException is RsyncCommunication.Exceptions.ConnectionLostException)
                {
                    if (raiseEvent)
                        OnConnectionFailed(new ConnectionFailedEventArgs());
                    return true;
                }
                else return false;
            else
                return false;
        }

        /// <summary>
        /// Perform remote action and handle 
        /// </summary>
        protected void PerformRSyncAction()
        {
            _currentlyProcessedRSyncAction.ProgressChanged += rsyncAction_ProgressChanged;
            _rsyncSession.ActionStateChanged += _rsyncSession_ActionStateChanged;
            try
            {
                _rsyncSession.PerformAction(this._currentlyProcessedRSyncAction);
            }
            finally
            {
                this._currentlyProcessedRSyncAction.ProgressChanged -= rsyncAction_ProgressChanged;
                _rsyncSession.ActionStateChanged -= _rsyncSession_ActionStateChanged;
                this._currentlyProcessedRSyncAction.Dispose();

                lock (this._fullLock)
                {
                    _currentlyProcessedRSyncAction = null;
                }
            }
        }

        private void _rsyncSession_ActionStateChanged(object sender, EventArgs e)
        {
            // Other session states leave ExtendedState unchanged.
            switch (_rsyncSession.ActionState)
            {
                case RemoteActionSessionState.Connecting:
                    ExtendedState = ExtendedTTStates.Connecting;
                    break;
                case RemoteActionSessionState.Preparing:
                    ExtendedState = ExtendedTTStates.EvaluatingStreamSize;
                    break;
                case RemoteActionSessionState.Performing:
                    ExtendedState = ExtendedTTStates.Transfering;
                    break;
            }
        }

        /// <summary>
        /// Close session and terminate the verification / transfer process
        /// </summary>
        private void RsyncShutdown()
        {
            lock (_fullLock)
            {
                if (_rsyncSession != null)
                    _rsyncSession.Break();
            }
        }

        /// <summary>
        /// Called when rsync subsystem raises an event informing about progress of transfer
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Argument containing information about progress</param>
        private void rsyncAction_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bool shouldOnUpdated = false;
            lock (_fullLock)
            {   // Progress may be reported after the transfer has ended, hence there must be a check on the transfer status
                // Late progress events must not overwrite a final state. The value is rounded to a
                // whole number, which matches the 100 set on completion rather than the 0–1.0
                // range in the field comment.
                if (this.Status != TransferStatus.Completed && this.Status != TransferStatus.Stopped)
                {
                    _progress = (float)Math.Round(e.CurrentProgress, 0);
                    shouldOnUpdated = true;
                }
            }
            if (shouldOnUpdated)
            {
                OnUpdated();
            }
        }
        
        /// <summary>
        /// Only raises Disposed; no resources are released here.
        /// </summary>
        public void Dispose()
        {
            OnDisposed();
        }
        #endregion

        protected void OnDisposed()
        {
            _disposed.Raise(this, new TransferTaskDisposedEventArgs(this));
        }

        /// <summary>
        /// Terminal states are not overwritten, so a task stopped mid-transfer stays Stopped even
        /// if the action finished. Events are raised outside the lock.
        /// </summary>
        protected virtual void OnCompletedSuccessfully()
        {
            lock (_fullLock)
            {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated || Status == TransferStatus.Stopped)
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

        protected virtual void OnCompletedAbnormally()
        {
            lock (_fullLock)
            {
                if (Status == TransferStatus.Completed || Status == TransferStatus.Hibernated || Status == TransferStatus.Stopped)
                    return;
                _status = TransferStatus.Stopped;
                ExtendedState = ExtendedTTStates.Stopped;
                _lastBitrate = 0;
            }

            OnUpdated();

        }

        /// <summary>
        /// Unlike the other transitions, this one has no terminal-state guard, so it can turn a
        /// Completed task into Hibernated.
        /// </summary>
        protected virtual void OnOmitted()
        {
            lock (_fullLock)
            {
                _status = TransferStatus.Hibernated;
                ExtendedState = ExtendedTTStates.Stopped;
            }

            OnUpdated();
        }

        public event EventHandler<TransferTaskDisposedEventArgs> Disposed
        {
            add
            {
                _disposed.AddHandler(value);
            }
            remove
            {
                _disposed.RemoveHandler(value);
            }
        }

        public event EventHandler<SynchronizationLockAcquiredEventArgs> SynchronizationLockAcquired
        {
            add
            {
                _synchronizationLockAcquired.AddHandler(value);
            }
            remove
            {
                _synchronizationLockAcquired.RemoveHandler(value);
            }
        }

        protected virtual void OnSynchronizationLockAcquired(SynchronizationLockAcquiredEventArgs e)
        {
            _synchronizationLockAcquired.Raise(this, e);
        }

        public override event EventHandler<ConnectionFailedEventArgs> ConnectionFailed
        {
            add
            {
                _connectionFailed.AddHandler(value);
            }
            remove
            {
                _connectionFailed.RemoveHandler(value);
            }
        }

        protected virtual void OnConnectionFailed(ConnectionFailedEventArgs e)
        {
            _connectionFailed.Raise(this, e);
        }
    }
}
