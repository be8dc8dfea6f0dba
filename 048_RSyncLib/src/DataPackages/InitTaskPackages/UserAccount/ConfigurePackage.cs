/*
 * Configures the session with a computer name, a remote logout flag and a push message flag. They
 * are written as a string and two booleans after the type header and read back in that order. All
 * three are readonly and fixed at construction.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.UserAccount
{
    public class ConfigurePackage: DataPackage
    {
        
        #region Fields
        
        private readonly string _computerName;
        private readonly bool _isRemoteLogout;
        private readonly bool _sendPushMessages;
        
        #endregion

        public string ComputerName => _computerName;
        public bool IsRemoteLogout => _isRemoteLogout;

        public bool SendPushMessages => _sendPushMessages;

        public ConfigurePackage(RawPackage package):
            base(PackageTypes.ConfigurationPackage)
        {
            ThrowIfPackageTypeDiffers(package);
            // The name comes first on the wire, then the logout flag, then the push flag. The two
            // booleans are told apart only by position.
            _computerName = package.ReadString();
            _isRemoteLogout = package.ReadBool();
            _sendPushMessages = package.ReadBool();
        }

        public ConfigurePackage(string computerName, bool isRemoteLogout, bool sendPushMessage):
            base(PackageTypes.ConfigurationPackage)
        {
            _computerName = computerName;
            _isRemoteLogout = isRemoteLogout;
            _sendPushMessages = sendPushMessage;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);
            result.WriteString(_computerName);
            result.WriteBool(_isRemoteLogout);
            result.WriteBool(_sendPushMessages);
            return result;
        }
    }
}
