/*
 * Changes and reads whether remote logout is allowed. A change is first sent to the remote side as
 * a single action in its own short-lived session, and only then written to the shared remote user
 * settings. Reads return that stored value as it is.
 */
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace HighLevel.Managers.Settings
{
    public class RemoteLogoutManager : IRemoteLogoutManager
    {
        private readonly IRemoteUserSettings _remoteUserSettings;
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IActionsAbstractFactory _remoteActionsFactory;

        public RemoteLogoutManager(IRemoteUserSettings remoteUserSettings, 
            IRSyncConnector rsyncConnector, IActionsAbstractFactory remoteActionsFactory)
        {
            _remoteUserSettings = remoteUserSettings;
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = remoteActionsFactory;
        }

        public void ChangeRemoteLogout(bool remoteLogout)
        {
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(_remoteActionsFactory.CreateSetAllowRemoteLogout(remoteLogout));
            }
            // A throw from PerformAction skips this write, so the stored flag keeps its previous
            // value.
            _remoteUserSettings.AllowRemoteLogout = remoteLogout;
        }

        public bool GetRemoteLogout() => _remoteUserSettings.AllowRemoteLogout;
    }
}
