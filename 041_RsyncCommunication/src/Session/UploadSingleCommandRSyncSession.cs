/*
 * Single-action session for uploads that can ask the server to cancel an upload in progress before
 * the connection is dropped.
 */
using Communication;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Rsync;

using Helpers;
using NLog;

using System.IO;

namespace RsyncCommunication.Session
{
    internal class UploadSingleCommandRSyncSession : SingleActionRSyncSession
    {
        public UploadSingleCommandRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer, 
            IPEndPointCreator serverConnectionPoint, ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit, 
            RSyncSession.TransferLimitDelegate downloadSpeedLimit, ILogger logger) 
                : base(context, sessionMaintainer, serverConnectionPoint, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {

        }

        protected override void CreatePackageStream(Stream baseStream)
        {
            // BaseStream must be an UploadPackageOrientedStream, because BreakAndCancelTransfer
            // casts it to send the cancel.
            BaseStream = new UploadPackageOrientedStream(_userContext, baseStream, _userContext.GetLogger());
        }


        public override void BreakAndCancelTransfer()
        {
            RunWithExceptionTranslation(() =>
            {
                // The cancel is sent only while an action is executing; otherwise the connection
                // is just broken. Failures while cancelling are translated like any other
                // exchange.
                if (BaseStream != null && cancelSendingAllowed)
                {
                    UploadPackageOrientedStream uploadStream = BaseStream as UploadPackageOrientedStream;
                    uploadStream.CancelUpload();
                }

                Break();
                return true;
            });
        }
    }
}
