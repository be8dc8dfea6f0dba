using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using Communication.Communication;
using NLog;
using RSyncLib.DataPackages;
using System.Net.Sockets;

namespace RsyncCommunication.Session {
    /// <summary>
    /// Adds no behaviour of its own; it gives progress reports a session type separate from the
    /// other actions.
    /// </summary>
    public class ReportProgressRSyncSession : RSyncSession, IRemoteActionSession {

        public ReportProgressRSyncSession(ILoggedUserContext userContext, Communication.IUserSessionMaintainer sessionMaintainer, IPEndPointCreator endPointCreator, ITcpClientFactory tcpClientFactory, TransferLimitDelegate uploadLimitInBytesPerSecond, TransferLimitDelegate downloadLimitInBytesPerSecond, ILogger logger)
            : base(userContext, sessionMaintainer, endPointCreator, tcpClientFactory, uploadLimitInBytesPerSecond, downloadLimitInBytesPerSecond, logger) {
        }
    }
}
