/*
 * Reads and changes the name shown for this device. A change is sent to the remote side as a
 * set-computer-name action keyed by the device ID, and then cached in the shared remote user
 * settings. Reads prefer that cached name and fall back to the name reported by system information
 * while nothing is cached.
 */
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

using Helpers;

namespace HighLevel.Managers.Settings
{
    public class ComputerNameManager : IComputerNameManager
    {
        private readonly ISystemInformation _systemInformation;
        private readonly IRemoteUserSettings _remoteUserSettings;
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IActionsAbstractFactory _remoteActionsFactory;

        public ComputerNameManager(ISystemInformation systemInformation, IRemoteUserSettings remoteUserSettings, 
            IRSyncConnector rsyncConnector, IActionsAbstractFactory remoteActionsFactory)
        {
            _systemInformation = systemInformation;
            _remoteUserSettings = remoteUserSettings;
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = remoteActionsFactory;
        }

        public string GetDefaultComputerName() => _systemInformation.GetInfo().ComputerName();

        public void ChangeComputerName(string computerName)
        {
            var deviceId = _systemInformation.GetInfo().DeviceId;
            // The session carries exactly this one action and is disposed as soon as it returns.
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(_remoteActionsFactory.CreateSetComputerName(deviceId, computerName));
            }
            // The cache is written only after PerformAction returns, so a throwing remote call
            // leaves the previous name in place.
            _remoteUserSettings.ComputerName = computerName;
        }

        public string GetComputerName() => _remoteUserSettings.ComputerName ?? GetDefaultComputerName();
    }
}
