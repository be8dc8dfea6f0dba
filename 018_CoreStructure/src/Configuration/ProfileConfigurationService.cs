
/*
 * Exposes two profile settings as plain bools over a shared ProfileConfiguration and writes
 * changes back through its properties.
 */
namespace CoreStructure.Configuration
{
    public class ProfileConfigurationService : IProfileConfigurationService
    {
        private readonly ProfileConfiguration _profileConfiguration;

        public ProfileConfigurationService(ProfileConfiguration profileConfiguration)
        {
            _profileConfiguration = profileConfiguration;
        }

        /// <summary>
        /// GetValueOrDefault maps an unset null to false; after Open the value is already filled
        /// in.
        /// </summary>
        public bool GetUseTrustServerCertificate()
        {
            return _profileConfiguration.UseTrustServerCertificate.GetValueOrDefault(false);
        }

        /// <summary>
        /// Goes through the property setter, so the change raises ConfigurationChanged and, on a
        /// configuration created by Open, is saved.
        /// </summary>
        public void SetUseTrustServerCertificate(bool useTrustServerCertificate)
        {
            _profileConfiguration.UseTrustServerCertificate = useTrustServerCertificate;
        }

        public bool GetEnableBackupCaseSensitivity()
        {
            return _profileConfiguration.EnableBackupCaseSensitivity.GetValueOrDefault(false);
        }

        public void SetEnableBackupCaseSensitivity(bool enableBackupCaseSensitivity)
        {
            _profileConfiguration.EnableBackupCaseSensitivity = enableBackupCaseSensitivity;
        }
    }
}
