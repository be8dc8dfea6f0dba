/*
 * Builds a request that attaches the element with the given id to two-way synchronization: an
 * AttachToTwoWaySynchronizationPackage is created from the id and handed to the
 * SendSinglePackageRSyncAction base, which performs the exchange.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal class AttachTwoWaySynchronizationRemoteAction : SendSinglePackageRSyncAction
    {
        public AttachTwoWaySynchronizationRemoteAction(ILoggedUserContext context, long elementId, ILogger logger):
            base(context, new AttachToTwoWaySynchronizationPackage(elementId), logger)
        {
        }
    }
}
