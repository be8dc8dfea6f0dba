/*
 * Deletes remote files by giving the shared removal flow a DeleteFilesPackage built from the given
 * ids, so one success reply and one ItemRemovedSuccessfully event follow per id.
 */
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages.InitTaskPackages;
using System.Collections.Generic;
using NLog;

namespace RsyncCommunication.Actions.Remove
{
    internal class FileRemovalRemoteAction : RemovalRemoteAction
    {
        public FileRemovalRemoteAction(ILoggedUserContext context, ICollection<long> fileIds, ILogger logger) : base(context, fileIds, logger)
        {
        }

        protected override BaseDeleteFilesPackage GenerateDeletePackage(ICollection<long> fileIds)
        {
            return new DeleteFilesPackage(fileIds);
        }
    }
}
