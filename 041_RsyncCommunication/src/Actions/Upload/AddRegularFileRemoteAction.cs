/*
 * Adds a new file or folder under a parent id through the shared upload flow in
 * UploadRemoteAction. Only the request package is chosen here, and CancellationToken.None is
 * passed, so only the user's auth token can cancel the transfer.
 */
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using Helpers;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;
using System.Threading;

namespace RsyncCommunication.Actions.Upload
{
    internal class AddRegularFileRemoteAction : AddFileRemoteAction
    {
        public AddRegularFileRemoteAction(ILoggedUserContext context, long parentId, string fileName, System.DateTime localModificationDate, byte attributes, bool folder, string contentType, Stream localFileStream, RemoteFileDescription remoteFileDescription, StreamDecoratorProvider streamDecoratorProvider, ILogger logger) :
            base(context, parentId, fileName, localModificationDate, attributes, folder, contentType, localFileStream, remoteFileDescription, streamDecoratorProvider, logger, CancellationToken.None)
        {
            
        }

        /// <summary>
        /// FileSize is the value PrepareAction measured, so PrepareAction must run before this. A
        /// file gets AddFilePackageV7 with size, content type, encryption type, Deflect compression
        /// and RemoteFileDescription.Index; a folder gets AddDirectoryPackageV4 with no size.
        /// </summary>
        protected override UploadRequestPackage GenerateInitPackage()
        {
            if (!Folder)
            {
                return new AddFilePackageV7(ParentId, FileName, FileSize, _localModificationDate, _attributes, _contentType, (byte)RemoteFileDescription.Encryption, CompressionType.Deflect, RemoteFileDescription.Index);
            }
            else
            {
                return new AddDirectoryPackageV4(ParentId, FileName, _localModificationDate, _attributes, (byte)RemoteFileDescription.Encryption);
            }

        }


    }
}
