/*
 * Builds a request that asks the server to add two-way synchronization for the element with the
 * given id: an AddTwoWaySynchronizationPackage is created from that id and handed to the
 * SendSinglePackageRSyncAction base, which carries out the exchange.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;
using GarraNia.Paths;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal class AddTwoWaySynchronizationRemoteAction : SendSinglePackageRSyncAction
    {
        public AddTwoWaySynchronizationRemoteAction(ILoggedUserContext context, long elementId, ILogger logger):
            base(context, new AddTwoWaySynchronizationPackage(elementId), logger)
        {
        }
    }
}
