/*
 * Holds the cached computer name and remote-logout flag in memory. The name starts null, which
 * makes ComputerNameManager fall back to the system name.
 */
using CoreStructure.HighLevelLogic.Settings;

namespace HighLevel.Managers.Settings
{
    public class RemoteUserSettings : IRemoteUserSettings
    {
        public string ComputerName { get; set; }
        public bool AllowRemoteLogout { get; set; }
    }
}
