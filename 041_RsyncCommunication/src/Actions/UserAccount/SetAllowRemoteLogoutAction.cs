/*
 * Sends a single ChangeRemoteLogoutFeaturePackage built from the flag, using the one-package
 * send-and-reply exchange of SendSinglePackageRSyncAction.
 */
using NLog;
using RSyncLib.DataPackages.InitTaskPackages;

namespace RsyncCommunication.Actions.UserAccount
{
    class SetAllowRemoteLogoutAction:SendSinglePackageRSyncAction
    {
        #region Constructor
        public SetAllowRemoteLogoutAction(Helpers.ILoggedUserContext context,bool allowRemoteLogout, NLog.ILogger logger) : base(context,new ChangeRemoteLogoutFeaturePackage(allowRemoteLogout), logger)
        {
        }
        #endregion
    }
}
