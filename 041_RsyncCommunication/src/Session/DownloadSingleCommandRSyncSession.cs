/*
 * Single-action session that adds nothing to its base: it uses the default PackageOrientedStream,
 * the one-minute send and twenty-minute receive timeouts, and the base Break and cancel behaviour.
 */
using Communication;
using Helpers;
using NLog;

namespace RsyncCommunication.Session
{
    internal class DownloadSingleCommandRSyncSession : SingleActionRSyncSession
    {
        public DownloadSingleCommandRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer, 
            IPEndPointCreator serverConnectionPoint, ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit, 
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger) 
                : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {
        }
    }
}
