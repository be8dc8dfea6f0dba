/*
 * Replaces the content of an existing server element through the shared upload flow. The
 * constructor stores the overwritten element's id in _fileId, which GenerateInitPackage puts into
 * each package and the base logs on failure. CancellationToken.None is passed, leaving only the
 * user's auth token able to cancel.
 */
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using Helpers;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages;
using NLog;
using System.Threading;

namespace RsyncCommunication.Actions.Upload
{
    internal class OverwriteFileRemoteAction : UploadRemoteAction
    {
        public OverwriteFileRemoteAction(ILoggedUserContext context, long overwrittenFileId, System.DateTime newFileLocalModificationDate, byte newFileAttributes, bool newFileIsFolder, string newFileContentType, Stream newFileLocalStream, RemoteFileDescription remoteFileDescription, StreamDecoratorProvider streamDecoratorProvider, ILogger logger) :
            base(context, newFileLocalModificationDate, newFileAttributes, newFileIsFolder, newFileContentType, newFileLocalStream, remoteFileDescription, streamDecoratorProvider, logger, CancellationToken.None)
        {
            _fileId = overwrittenFileId;
        }

        /// <summary>
        /// Encrypted files use OverwriteFilePackageV7, the variant given EncryptionNonce;
        /// unencrypted files use V6; folders use OverwriteDirectoryPackageV4 with no size or
        /// content type.
        /// </summary>
        protected override UploadRequestPackage GenerateInitPackage()
        {
            if (!Folder)
            {
                if (RemoteFileDescription.IsEncrypted)
                {
                    return new OverwriteFilePackageV7(_fileId, FileSize, _localModificationDate, _attributes, _contentType, (byte)RemoteFileDescription.Encryption, CompressionType.Deflect, RemoteFileDescription.EncryptionNonce);
                }
                else
                {
                    return new OverwriteFilePackageV6(_fileId, FileSize, _localModificationDate, _attributes, _contentType, (byte)RemoteFileDescription.Encryption, CompressionType.Deflect);
                }
            }
            else
            {
                return new OverwriteDirectoryPackageV4(_fileId, _localModificationDate, _attributes, (byte)RemoteFileDescription.Encryption);
            }
        }

        /// <summary>
        /// No extra exchange follows the init package when overwriting.
        /// </summary>
        protected override void HandleUploadStarted(RSyncLib.PackageOrientedStream stream)
        {
        }
    }
}
