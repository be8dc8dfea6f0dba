/*
 * Downloads a specific earlier version of a remote file. ProceedRequestInternal first sends a
 * request package holding both the file id and the version id. It then passes the same stream to
 * the base DownloadFile, which reads the size package and the body into the local target.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages.InitTaskPackages;

namespace RsyncCommunication.Actions.Download
{
    internal class DownloadPreviousVersionRemoteAction : BaseDownloadRemoteAction
    {
        private readonly long _versionId;

        public DownloadPreviousVersionRemoteAction(ILoggedUserContext context, long fileId, long versionId, string targetLocalPath, DownloadActionFileOpenMode mode,
            EncryptionType encryptionType, StreamDecoratorProvider streamDecoratorProvider, ILogger logger) :
            base(context, fileId, targetLocalPath, mode, encryptionType, streamDecoratorProvider, logger)
        {
            _versionId = versionId;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new DownloadPreviousFileVersionPackage(FileId, _versionId));
            DownloadFile(stream);
        }
    }
}
