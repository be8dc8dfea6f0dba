/*
 * Single-action session whose socket receive timeout is 0, which TcpClient treats as no timeout;
 * the one-minute send timeout is kept.
 */
using Communication;
using Helpers;
using NLog;

namespace RsyncCommunication.Session
{
    internal class NoTimeoutSingleCommandRSyncSession : SingleActionRSyncSession
    {
        public NoTimeoutSingleCommandRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer, 
            IPEndPointCreator serverConnectionPoint, ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit, 
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger) 
                : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {
            // Set after the base constructor and before any Connect, which applies it to each new
            // TcpClient.
            _receiveTimeout = 0;
        }
    }
}
