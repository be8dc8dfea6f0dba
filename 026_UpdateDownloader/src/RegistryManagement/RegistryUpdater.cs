/*
 * Writes a new version into the Windows uninstall entries of one of four application variants. The
 * constructor maps the app name to two HKLM subkey paths, one under WOW6432Node and one keyed by a
 * product GUID. UpdateVersion then writes the same values to each path, logging registry errors
 * instead of throwing them.
 */
using System;
using Microsoft.Win32;
using NLog;

namespace UpdateDownloader.RegistryManagement
{
    public class RegistryUpdater : IRegistryUpdater
    {
        private readonly ILogger _logger;
        private readonly string _uninstallRegistryKeyPath6432;
        private readonly string _uninstallRegistryKeyPath;

        /// <summary>
        /// An unknown appName is logged here, not thrown, so the object still constructs but both
        /// paths stay null and every later write is refused.
        /// </summary>
        public RegistryUpdater(string appName, ILogger logger)
        {
            _logger = logger;
            try
            {
                (_uninstallRegistryKeyPath6432, _uninstallRegistryKeyPath) = GetRegistryKeyPaths(appName);
            }
            catch (ArgumentException ae)
            {
                _logger.Error(ae, "Invalid appName specified: {appName}", appName);
            }
        }

        /// <summary>
        /// Names must match a Constants value exactly, including case; anything else, null
        /// included, reaches the default and throws.
        /// </summary>
        private (string registryKeyPath6432, string registryKeyPath) GetRegistryKeyPaths(string appName)
        {
            switch (appName)
            {
                case Constants.AppNameProd:
                    return (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Dalnerix IBARD", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{59FE0DBA-064C-4625-BD7D-F1FAF38EE579}");
                case Constants.AppNameBetaTst:
                    return (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Dalnerix IBARD Beta TST", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{e9b26247-92b1-47ba-9f34-1a86857b6015}");
                case Constants.AppNameOrangeProd:
                    return (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Backup danych", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{EE999CE6-9367-4502-A94E-908C6CD0E2A5}");
                case Constants.AppNameOrangeTst:
                    return (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Backup danych Test", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{DCBE25A6-22E9-4B8B-8527-AA7315D65419}");
                default:
                    throw new ArgumentException("Invalid appName specified.");
            }
        }

        public void UpdateVersion(string newVersion)
        {
            _logger.Info("{message} {newVersion}", "Updating application version in registry", newVersion);
            // For "2.5.1" this gives major "2" and minor "5". A string with no dot, such as "3",
            // writes nothing and returns silently. A null newVersion throws here, outside any
            // catch.
            string[] version = newVersion.Split('.');
            if (version.Length >= 2)
            {
                string majorVersion = version[0]; // Extract version
                string minorVersion = version[1];
            
                UpdateRegistryKeyValues(_uninstallRegistryKeyPath6432, newVersion, majorVersion, minorVersion);
                // Each call has its own try block, so a failure on the first path does not stop
                // the second.
                UpdateRegistryKeyValues(_uninstallRegistryKeyPath, newVersion, majorVersion, minorVersion);
            }
        }
        private void UpdateRegistryKeyValues(string registryKeyPath, string newVersion, string majorVersion, string minorVersion)
        {
            try
            {
                if (_uninstallRegistryKeyPath6432 == null || _uninstallRegistryKeyPath == null)
                {
                    throw new ArgumentException("Invalid uninstall registry Path");
                }
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKeyPath, true);
                // OpenSubKey returns null for a missing key, which skips the write without
                // logging.
                if (key != null)
                {
                    // Update version-related values
                    key.SetValue("DisplayVersion", newVersion);
                    // DisplayVersion is already written before these parses, so a non-numeric part
                    // such as "2.x" leaves the new string beside the old numbers.
                    key.SetValue("VersionMajor", int.Parse(majorVersion));
                    key.SetValue("VersionMinor", int.Parse(minorVersion));
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {exception}", $"Error updating registry key '{registryKeyPath}'", ex);
            }
        }
    }
}
