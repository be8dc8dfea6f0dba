/*
 * Holds registry paths and value names for the Uninstall entries of four product variants. Each
 * variant has two paths: one under WOW6432Node named by a display name, and one under the native
 * hive named by a GUID key.
 */
namespace UpdateDownloader.RegistryManagement
{
    public class RegistryConstants
    {
        public const string UninstallRegistryKeyPath6432_IBARD = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Dalnerix IBARD";
        public const string UninstallRegistryKeyPath_IBARD = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{59FE0DBA-064C-4625-BD7D-F1FAF38EE579}";

        public const string UninstallRegistryKeyPath6432_IBARD_TST = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Dalnerix IBARD Beta TST";
        public const string UninstallRegistryKeyPath_IBARD_TST = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{e9b26247-92b1-47ba-9f34-1a86857b6015}";

        public const string UninstallRegistryKeyPath6432_ORANGE = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Backup danych";
        public const string UninstallRegistryKeyPath_ORANGE = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{EE999CE6-9367-4502-A94E-908C6CD0E2A5}";

        public const string UninstallRegistryKeyPath6432_ORANGE_TST = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Backup danych Test";
        public const string UninstallRegistryKeyPath_ORANGE_TST = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{DCBE25A6-22E9-4B8B-8527-AA7315D65419}";

        /// <summary>
        /// DisplayVersion, VersionMajor and VersionMinor are the standard version value names of a
        /// Windows Uninstall entry and apply equally under every key above.
        /// </summary>
        public const string RegistryDisplayVersionName = "DisplayVersion";
        public const string RegistryVersionMajor = "VersionMajor";
        public const string RegistryVersionMinor = "VersionMinor";
    }
}
