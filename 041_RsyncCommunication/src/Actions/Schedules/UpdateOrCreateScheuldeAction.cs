/*
 * Creates or replaces a named schedule on the server. The name, the already serialized schedule
 * text and its type string go into one UpdateOrCreateSchedulePackage, which is handed to the
 * single-package base action.
 */
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.UserAccount;
using NLog;

namespace RsyncCommunication.Actions.Schedules
{
    internal class UpdateOrCreateScheuldeAction : SendSinglePackageRSyncAction
    {
        public UpdateOrCreateScheuldeAction(ILoggedUserContext context, string scheudleName, string serializedSchedule, string type, ILogger logger) : 
            base(context, new UpdateOrCreateSchedulePackage(scheudleName, serializedSchedule, type), logger)
        {
        }
    }
}
