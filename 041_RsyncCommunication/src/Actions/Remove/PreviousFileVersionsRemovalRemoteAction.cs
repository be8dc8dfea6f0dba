/*
 * Removes the earlier stored versions of the given remote files by giving the shared removal flow
 * a DeleteAllPreviousVersionsPackage, so each id still expects one success reply and raises one
 * ItemRemovedSuccessfully event.
 */
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages.InitTaskPackages;
using System.Collections.Generic;
using NLog;

namespace RsyncCommunication.Actions.Remove
{
    internal class PreviousFileVersionsRemovalRemoteAction : RemovalRemoteAction
    {
        public PreviousFileVersionsRemovalRemoteAction(ILoggedUserContext context, ICollection<long> fileIds, ILogger logger) : base(context, fileIds, logger)
        {
        }

        protected override BaseDeleteFilesPackage GenerateDeletePackage(ICollection<long> fileIds)
        {
            return new DeleteAllPreviousVersionsPackage(fileIds);
        }
    }
}
