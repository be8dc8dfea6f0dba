using Communication;
using Helpers;
using NLog;

namespace RsyncCommunication.Session
{
    /// <summary>
    /// Single-action session with default stream and timeouts; it differs from the other variants
    /// only by its type.
    /// </summary>
    class ReportProgressRSyncSession: SingleActionRSyncSession
    {
        public ReportProgressRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer, 
            IPEndPointCreator serverConnectionPoint, ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit, 
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger)
                : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {
        }
    }
}
