/*
 * Deletes a named schedule on the server by giving the single-package base action a
 * RemoveSchedulePackage built from the name; the class keeps no state of its own.
 */
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.UserAccount;
using NLog;

namespace RsyncCommunication.Actions.Schedules
{
    internal class RemoveScheduleRemoteAction : SendSinglePackageRSyncAction
    {
        public RemoveScheduleRemoteAction(ILoggedUserContext context, string scheduleName, ILogger logger) : base(context, new RemoveSchedulePackage(scheduleName), logger)
        {
        }
    }
}
