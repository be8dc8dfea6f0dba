/*
 * Holds the fixed names this updater relies on: update package file names, the service folder and
 * executable, the version config file, the four recognised application names and an expected
 * installer certificate thumbprint.
 */
namespace UpdateDownloader
{
    public static class Constants
    {
        public const string MinorUpdateName = "Update.zip";
        public const string MajorUpdateName = "Update.exe";
        public const string ServiceDirectory = @"Agent";
        public const string ServiceFileName = @"IBARDService.exe";
        public const string VersionConfigName = @"version.config";
        /// <summary>
        /// These four names are the only values RegistryUpdater maps to uninstall registry keys.
        /// </summary>
        public const string AppNameProd = @"Dalnerix IBARD";
        public const string AppNameBetaTst = @"Dalnerix IBARD Beta TST";
        public const string AppNameOrangeProd = @"Backup danych";
        public const string AppNameOrangeTst = @"Backup danych Test";
        public const string ExpectedInstallerCertThumbprint = @"9476686976D80B28054077B68F510537F6267797";
    }
}
