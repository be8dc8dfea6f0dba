/*
 * Sends a single ChangeComputerNamePackage built from the sid and computer name, using the
 * one-package exchange of SendSinglePackageRSyncAction.
 */
using NLog;
using RSyncLib.DataPackages.InitTaskPackages;

namespace RsyncCommunication.Actions.UserAccount
{
    class SetComputerNameRemoteAction:SendSinglePackageRSyncAction
    {
        #region Constructor
        public SetComputerNameRemoteAction(Helpers.ILoggedUserContext context,string sid,string computerName, NLog.ILogger logger) : base(context,new ChangeComputerNamePackage(sid,computerName), logger)
        {
        }
        #endregion
    }
}
