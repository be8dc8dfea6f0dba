/*
 * Fetches the server's hash for one file: ProceedRequestInternal sends a ChecksumPackage holding
 * the file id, reads exactly one reply, parses it as a FileHashPackage and exposes the hash
 * through FileHash, which stays null until the request has run.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal class GetFileChecksumRemoteAction : RSyncRemoteAction, IGetFileChecksumAction
    {
        readonly long _fileId;

        public string FileHash { get; private set; }

        public GetFileChecksumRemoteAction(ILoggedUserContext context, long fileId, ILogger logger):
            base(context, logger)
        {
            _fileId = fileId;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream rsyncStream)
        {
            rsyncStream.SendPackage(new ChecksumPackage(_fileId));

            var package = new FileHashPackage(rsyncStream.ReadPackage());

            FileHash = package.FileHash;
        }
    }
}
