/*
 * Runs remote actions one at a time over a reusable authenticated connection and reports progress
 * through ActionState. PerformAction prepares the action and connects and authenticates only when
 * not already connected. It then executes the action inside RunWithExceptionTranslation while
 * BreakOnConnectionFault is subscribed to RemoteActionEnded. Break and Stop set ConnectionState to
 * Disconnected, so the next PerformAction reconnects.
 */
using Communication;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;

using RsyncCommunication.Exceptions;
using System;

namespace RsyncCommunication.Session
{
    internal abstract class SingleActionRSyncSession: RSyncSession, IRemoteActionSession
    {
        /// <summary>
        /// True only while ExecuteAction runs; the upload session checks it before sending a
        /// cancel.
        /// </summary>
        protected bool cancelSendingAllowed = false;

        /// <summary>
        /// Gets session connection state.
        /// </summary>
        public ConnectionState ConnectionState { get; private set; } = ConnectionState.NotStarted;

        private RemoteActionSessionState _actionState;

        private readonly ThreadSafeEventWrapper<EventArgs> _safeActionStateChangedEvent = new ThreadSafeEventWrapper<EventArgs>();

        public SingleActionRSyncSession(ILoggedUserContext context, 
            IUserSessionMaintainer sessionMaintainer,  IPEndPointCreator serverConnectionPoint, 
            ITcpClientFactory tcpClientFactory,
            TransferLimitDelegate uploadSpeedLimit, TransferLimitDelegate downloadSpeedLimit, ILogger logger)
            : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {
        }

        public void PerformAction(IRemoteAction remoteAction)
        {
            ActionState = RemoteActionSessionState.Preparing;
            remoteAction.PrepareAction();

            // An existing connection is reused across actions; while TransferIsStopped is true, no
            // reconnect is attempted.
            if (ConnectionState != ConnectionState.Connected && !TransferIsStopped)
            {
                ActionState = RemoteActionSessionState.Connecting;
                base.Connect();
                ActionState = RemoteActionSessionState.Authenticating;
                base.Authenticate();
                
                // Set only after authentication succeeds, so after a failure the next call tries
                // to connect again.
                ConnectionState = ConnectionState.Connected;
            }

            ActionState = RemoteActionSessionState.Performing;
            try
            {
                RunWithExceptionTranslation(() =>
                {
                    // Subscribed for the duration of the action and removed in finally, so a fault
                    // during the action drops the connection.
                    RemoteActionEnded += this.BreakOnConnectionFault;

                    cancelSendingAllowed = true;
                    remoteAction.ExecuteAction(this);
                    ActionState = RemoteActionSessionState.Closing;
                    cancelSendingAllowed = false;
                    ActionState = RemoteActionSessionState.Closed;

                    return true;
                });
            }
            finally
            {
                RemoteActionEnded -= BreakOnConnectionFault;
            }
        }

        private void BreakOnConnectionFault(object sender, RemoteActionEndedEventArgs e)
        {
            // Breaks when the host is reported unreachable, or when an error arrived with the host
            // alive and UserDecision false.
            if (!e.IsRemoteHostAlive || (e.InnerException != null && e.IsRemoteHostAlive && !e.UserDecision))
            {
                cancelSendingAllowed = false;
                Break();
            }
        }
        
        public override void Stop()
        {
            // Set to Disconnected before base.Stop reaches Break, so no close command is sent on a
            // stopped session.
            ConnectionState = ConnectionState.Disconnected;

            base.Stop();

            ActionState = RemoteActionSessionState.Closed;
        }

        /// <summary>
        /// Every assignment raises ActionStateChanged, even when the value does not change.
        /// </summary>
        public RemoteActionSessionState ActionState
        {
            get => _actionState;
            set
            {
                _actionState = value;
                OnActionStateChanged();
            }
        }

        public event EventHandler<EventArgs> ActionStateChanged
        {
            add { _safeActionStateChangedEvent.AddHandler(value); }
            remove { _safeActionStateChangedEvent.RemoveHandler(value); }
        }

        private void OnActionStateChanged()
        {
            _safeActionStateChangedEvent.Raise(this, EventArgs.Empty);
        }

        public override void Dispose()
        {
            // Disposal is the same as Break: a close command if connected, then the socket is
            // closed.
            Break();
        }

        public override void Break()
        {
            // Written to the field directly, so no ActionStateChanged event is raised.
            _actionState = RemoteActionSessionState.Closed;

            // The close command is sent only on a connection this class has marked Connected.
            if (ConnectionState == ConnectionState.Connected)
            {
                SendSessionCloseCommand();
            }

            ConnectionState = ConnectionState.Disconnected;

            base.Break();
        }
    }
}
