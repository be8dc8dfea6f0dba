/*
 * Downloads a remote file's content. ProceedRequestInternal sends a request package carrying only
 * FileId. It then lets the base DownloadFile read the size package and body from the same stream
 * into the local target.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages.InitTaskPackages;

namespace RsyncCommunication.Actions.Download
{
    internal class DownloadRemoteAction : BaseDownloadRemoteAction
    {
        public DownloadRemoteAction(ILoggedUserContext context, long fileId, string targetLocalPath, DownloadActionFileOpenMode mode,
            EncryptionType encryptionType, StreamDecoratorProvider streamDecoratorProvider, ILogger logger) :
            base(context, fileId, targetLocalPath, mode, encryptionType, streamDecoratorProvider, logger)
        {
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new DownloadFilePackage(FileId));
            DownloadFile(stream);
        }
    }
}
