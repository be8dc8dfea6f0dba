/*
 * Checks whether the rsync server answers by connecting, sending the protocol version and a ping
 * package, and expecting a success reply. No authentication takes place. Any failure yields false:
 * a lost connection silently, any other exception after it is logged.
 */
using Communication;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RsyncCommunication.Exceptions;

using System;
using System.IO;

namespace RsyncCommunication.Session
{
    class PingRSyncSession : RSyncSession, IPingRSyncSession
    {
        public PingRSyncSession(ILoggedUserContext userContext, IUserSessionMaintainer sessionMainteiner, 
            IPEndPointCreator serverConnectionPointCreator, ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit, 
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger)

                : base(userContext, sessionMainteiner, serverConnectionPointCreator, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {

        }

        public bool IsRSyncServerAlive()
        {
            bool isTransferingImmediately;

            try
            {
                base.Connect();
                // Only the version is sent; the session is not authenticated before the ping.
                base.SendProtocolVersion();

                RunWithExceptionTranslation(() =>
                {
                    BaseStream.SendPackage(new PingPackage());
                    OperationSuccessfulPackage op = new OperationSuccessfulPackage(BaseStream.ReadPackage());

                    return true;
                });

                isTransferingImmediately = true;

            }
            catch (ConnectionLostException)
            {
                // Failed connects and socket errors surface as ConnectionLostException, so an
                // unreachable server returns false without a log entry.
                isTransferingImmediately = false;
            }
            catch (Exception X)
            {
                _logger.Error(X);
                isTransferingImmediately = false;
            }

            return isTransferingImmediately;
        }

        protected override void CreatePackageStream(Stream baseStream)
        {
            // Uses the upload package stream type, like UploadSingleCommandRSyncSession.
            BaseStream = new UploadPackageOrientedStream(_userContext, baseStream, _userContext.GetLogger());
        }
    }
}
