/*
 * Decides which of pause, resume and stop a transfer session currently allows, and creates the
 * rsync remote session that carries out its transfers. Session must be attached to the base
 * controller before GetAvailableOperations is called. That method snapshots the session's idleness
 * and connection state, then asks the subclass rules. The session itself sets IsPaused from
 * outside. Under the uniform rules, pausing needs a live, unpaused, busy session, resuming needs a
 * paused, busy one, and stopping needs any busy one. The upload variant also needs a live
 * connection to stop, and the two leaf classes differ only in which rsync session the connector
 * creates.
 */
namespace BackupManagement.TransferTaskManagement
{
    using CoreStructure.RemoteCommunication.Rsync;
    using CoreStructure.TransferTasksManagement;
    using System;

    public abstract class TransferSessionController : ITransferSessionController
    {
        private bool IsSessionAssigned
        {
            get
            {
                return (Session != null);
            }
        }

        public ITransferSession Session { get; set; }

        public bool IsPaused { get; set; }

        private bool _isSessionIdle;
        private bool _isConnectionAlive;

        public abstract IRemoteActionSession GetTransferSession();

        public IAvailableOperationsInfo GetAvailableOperations()
        {
            this.CheckIfSessionAssigned();

            // The snapshot is taken before the Internal properties are read, because they look
            // only at these fields. Reading those properties at any other time returns values from
            // the last GetAvailableOperations call.
            _isSessionIdle = Session.Idle;
            _isConnectionAlive = Session.IsConnectionAlive;

            return new AvailableOperationsInfo()
            {
                IsPausingAvailable = IsPausingAvailableInternal,
                IsResumingAvailable = IsResumingAvailableInternal,
                IsStoppingAvailable = IsStoppingAvailableInternal
            };
        }
        private void CheckIfSessionAssigned()
        {
            if (!IsSessionAssigned)
            {
                // TasksQueueTransferSession attaches itself to its controller in its constructor,
                // so this is thrown only for a controller that has no such session.
                throw new System.InvalidOperationException("Session not attached!");
            }
        }

        protected abstract bool IsPausingAvailableInternal { get; }
        protected abstract bool IsResumingAvailableInternal { get; }
        protected abstract bool IsStoppingAvailableInternal { get; }

        protected bool IsConnectionAlive
        {
            get
            {
                return _isConnectionAlive;
            }
        }

        protected bool IsSessionIdle
        {
            get
            {
                return _isSessionIdle;
            }
        }

    }

    public abstract class UniformTransferSessionController : TransferSessionController
    {
        private readonly IRSyncConnector _rsyncConnector;

        protected IRSyncConnector Connector
        {
            get
            {
                return _rsyncConnector;
            }
        }

        public UniformTransferSessionController(IRSyncConnector rsyncConnector)
        {
            if (rsyncConnector == null)
            {
                throw new System.ArgumentNullException("rsyncConnector");
            }

            _rsyncConnector = rsyncConnector;
        }

        protected override bool IsPausingAvailableInternal
        {
            get
            {
                // For example, a live, unpaused session with files left can pause. Once every file
                // finishes, Idle makes all three operations unavailable.
                return (IsConnectionAlive && !IsPaused && !IsSessionIdle);
            }
        }

        protected override bool IsResumingAvailableInternal
        {
            get
            {
                return (!IsSessionIdle && IsPaused);
            }
        }

        protected override bool IsStoppingAvailableInternal
        {
            get
            {
                return (!IsSessionIdle);
            }
        }
    }

    public class UploadTransferSessionController : UniformTransferSessionController
    {
        public UploadTransferSessionController(IRSyncConnector rsyncConnector)
            : base(rsyncConnector)
        {
        }

        public override IRemoteActionSession GetTransferSession()
        {
            // TasksQueueTransferSession requests a new session here only when it has none or its
            // current one reports Disconnected.
            return Connector.CreateIBardUploadRSyncSession();
        }

        protected override bool IsStoppingAvailableInternal
        {
            get
            {
                // An upload session cannot be stopped while its connection is down, even if work
                // is still pending.
                if (!base.IsStoppingAvailableInternal || !IsConnectionAlive)
                {
                    return false;
                }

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

        public override IRemoteActionSession GetTransferSession()
        {
            return Connector.CreateIBardDownloadRSyncSession();
        }
    }
}
