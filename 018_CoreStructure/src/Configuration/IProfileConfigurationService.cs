/*
 * Get and set pairs for two profile flags: trusting the server certificate and case-sensitive
 * backups.
 */
namespace CoreStructure.Configuration
{
    public interface IProfileConfigurationService
    {
        bool GetUseTrustServerCertificate();
        void SetUseTrustServerCertificate(bool useTrustServerCertificate);

        bool GetEnableBackupCaseSensitivity();
        void SetEnableBackupCaseSensitivity(bool enableBackupCaseSensitivity);
    }
}
