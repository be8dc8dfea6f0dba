/*
 * Decides which of pause, resume and stop a transfer session allows at the moment, and obtains
 * rsync sessions for uploads and downloads. GetAvailableOperations first requires an attached
 * Session. It then copies the session's Idle and IsConnectionAlive values into fields, and the
 * subclass rules read those copies together with IsPaused to fill an AvailableOperationsInfo. The
 * uniform rules serve both directions, but the upload controller also refuses stopping while the
 * connection is down.
 */
using Communication.Exceptions;
using CoreStructure.TransferTasksManagement;
using RsyncCommunication;
using System;
using CoreStructure.RemoteCommunication.Rsync;

namespace BackupManagement.TransferTaskManagement
{
    /// <summary>
    /// Plain serializable value type that carries the three availability flags back to the caller.
    /// </summary>
    [Serializable]

    struct AvailableOperationsInfo : IAvailableOperationsInfo
    {
        private bool _isPausingAvailable;
        private bool _isResumingAvailable;
        private bool _isStoppingAvailable;

        public bool IsPausingAvailable
        {
            get
            {
                return _isPausingAvailable;
            }
            set
            {
                _isPausingAvailable = value;
            }
        }

        public bool IsResumingAvailable
        {
            get
            {
                return _isResumingAvailable;
            }
            set
            {
                _isResumingAvailable = value;
            }
        }

        public bool IsStoppingAvailable
        {
            get
            {
                return _isStoppingAvailable;
            }
            set
            {
                _isStoppingAvailable = value;
            }
        }
    }

    /// <summary>
    /// Base controller that holds the attached session and the pause flag. Subclasses supply
    /// session creation and the three availability rules, which read the values captured by
    /// GetAvailableOperations.
    /// </summary>
    public abstract class TransferSessionController : ITransferSessionController
    {
        private bool _isSessionIdle;
        private bool _isConnectionAlive;

        public abstract IRemoteActionSession GetTransferSession();

        public ITransferSession Session { get; set; }

        public bool IsPaused { get; set; }
        
        public IAvailableOperationsInfo GetAvailableOperations()
        {
            CheckIfSessionAssigned();
            // These snapshots must be taken before the struct is built, because IsSessionIdle and
            // IsConnectionAlive return the stored fields and never query the session. Without this
            // step they would report the previous call's state, or false on the first call.
            _isSessionIdle = Session.Idle;
            _isConnectionAlive = Session.IsConnectionAlive;
            return new AvailableOperationsInfo
            {
                IsPausingAvailable = IsPausingAvailableInternal,
                IsResumingAvailable = IsResumingAvailableInternal,
                IsStoppingAvailable = IsStoppingAvailableInternal
            };
        }

        private bool IsSessionAssigned
        {
            get { return Session != null; }
        }
        /// <summary>
        /// Throws InvalidOperationException when Session is null, so availability is never computed
        /// without a session.
        /// </summary>
        private void CheckIfSessionAssigned()
        {
            if (!IsSessionAssigned)
            {
                throw new InvalidOperationException("Session not attached!");
            }
        }
        protected abstract bool IsPausingAvailableInternal { get; }
        protected abstract bool IsResumingAvailableInternal { get; }
        protected abstract bool IsStoppingAvailableInternal { get; }

        protected bool IsConnectionAlive
        {
            get { return this._isConnectionAlive; }
        }
        protected bool IsSessionIdle
        {
            get { return this._isSessionIdle; }
        }
    }

    public abstract class UniformTransferSessionController : TransferSessionController
    {
        private readonly IRSyncConnector _rsyncConnector;

        protected IRSyncConnector Connector
        {
            get { return _rsyncConnector; }
        }

        /// <summary>
        /// Rejects a null connector with ArgumentNullException. Subclasses call Connector to obtain
        /// their sessions.
        /// </summary>
        public UniformTransferSessionController(IRSyncConnector rsyncConnector)
        {
            if (rsyncConnector == null) throw new ArgumentNullException(nameof(rsyncConnector));
            _rsyncConnector = rsyncConnector;
        }


        /// <summary>
        /// Pausing needs a live connection, a session that is not already paused and a session that
        /// is not idle. For example, alive, unpaused and busy gives true, and any idle session
        /// gives false.
        /// </summary>
        protected override bool IsPausingAvailableInternal
        {
            get { return IsConnectionAlive && !this.IsPaused && !this.IsSessionIdle; }
        }

        /// <summary>
        /// The connection is not checked here, so a busy, paused session is offered resume even
        /// while the connection is down.
        /// </summary>
        protected override bool IsResumingAvailableInternal
        {
            get { return !IsSessionIdle && IsPaused; }
        }

        /// <summary>
        /// Stopping is offered whenever the session is not idle, paused or not.
        /// </summary>
        protected override bool IsStoppingAvailableInternal
        {
            get { return !IsSessionIdle; }
        }
    }

    public class UploadTransferSessionController : UniformTransferSessionController
    {
        public UploadTransferSessionController(IRSyncConnector rsyncConnector)
            : base(rsyncConnector)
        {
        }

        /// <summary>
        /// Obtains an upload rsync session from the connector.
        /// </summary>
        public override IRemoteActionSession GetTransferSession()
        {
            return Connector.CreateIBardUploadRSyncSession();
        }

        /// <summary>
        /// Upload stop also needs a live connection. For a busy session whose connection is down
        /// this returns false, where the download controller returns true.
        /// </summary>
        protected override bool IsStoppingAvailableInternal
        {
            get
            {
                if (!base.IsStoppingAvailableInternal || !IsConnectionAlive)
                    return false;
                return true;
            }
        }
    }

    public class DownloadTransferSessionController : UniformTransferSessionController
    {
        public DownloadTransferSessionController(IRSyncConnector rsyncConnector)
            : base(rsyncConnector)
        {
        }

        /// <summary>
        /// Obtains a download rsync session from the connector.
        /// </summary>
        public override IRemoteActionSession GetTransferSession()
        {
            return Connector.CreateIBardDownloadRSyncSession();
        }
    }
}
