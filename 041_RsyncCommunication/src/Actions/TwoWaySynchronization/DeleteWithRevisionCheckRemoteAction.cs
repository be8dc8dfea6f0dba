/*
 * Asks the server to delete the element with the given id, sending the revision the client holds
 * in a DeleteWithRevisionCheckPackage; the SendSinglePackageRSyncAction base performs the
 * exchange.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal class DeleteWithRevisionCheckRemoteAction : SendSinglePackageRSyncAction
    {
        public DeleteWithRevisionCheckRemoteAction(ILoggedUserContext context, long elementId, long revision, ILogger logger):
            base(context, new DeleteWithRevisionCheckPackage(elementId, revision), logger)
        {
        }
    }
}
