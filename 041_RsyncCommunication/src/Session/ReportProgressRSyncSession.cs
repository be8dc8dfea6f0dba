using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using Communication;
using NLog;

namespace RsyncCommunication.Session {
    /// <summary>
    /// Single-action session with default stream and timeouts; it adds no behaviour of its own and
    /// gives progress reports a session type separate from the other actions.
    /// </summary>
    internal class ReportProgressRSyncSession : SingleActionRSyncSession, IRemoteActionSession {

        public ReportProgressRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer,
            IPEndPointCreator serverConnectionPoint, ITcpClientFactory tcpClientFactory,
            RSyncSession.TransferLimitDelegate uploadSpeedLimit,
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger)
                : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger) {
        }
    }
}
