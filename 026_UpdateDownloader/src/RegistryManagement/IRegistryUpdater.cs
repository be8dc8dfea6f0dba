/*
 * Abstraction for writing a new application version into the registry.
 */
namespace UpdateDownloader.RegistryManagement
{
    public interface IRegistryUpdater
    {
        void UpdateVersion(string newVersion);
    }
}
