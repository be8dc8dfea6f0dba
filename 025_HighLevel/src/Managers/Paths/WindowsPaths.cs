/*
 * Builds the application's folder paths under the common application data folder and reads a
 * user's desktop folder from the registry. GetIbardFolderPath also migrates data. It may delete
 * the current folder in favour of a newer legacy one, then either moves one legacy folder into
 * place or creates the current folder.
 */
using System;
using System.IO;
using CoreStructure.HighLevelLogic;
using Microsoft.Win32;

namespace HighLevel.Managers.Paths
{
    public class WindowsPaths: IPaths
    {
        /// <summary>
        /// Returns the current data folder, moving one legacy folder into it when the current one
        /// is missing. Only the first legacy folder found is considered, in the order "IBARD",
        /// "galraRix", "Dalnerix IBARD 6".
        /// </summary>
        public string GetIbardFolderPath()
        {
            var appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalnerix IBARD");
            var appData6x = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "galraRix");
            var appData5x = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IBARD");
            var appData5x6 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalnerix IBARD 6");
            // This must run before the move checks. When the first legacy folder and the current
            // folder both exist and the legacy one was written later, the current folder is
            // deleted with its contents, so the branch below moves the legacy folder in. Example:
            // if the legacy folder was written later than the current one, the current one is
            // removed and the legacy one is moved; if it is equal or older, both are kept and the
            // current one is returned.
            CheckAndCleanAppDirectoryIfNeeded(appData5x, appData);

            if (Directory.Exists(appData5x))
            {
                // If the current folder already exists, the legacy folder is left where it is.
                if (!Directory.Exists(appData))
                {
                    Directory.Move(appData5x, appData);
                }
            }
            else if (Directory.Exists(appData6x))
            {
                if (!Directory.Exists(appData))
                {
                    Directory.Move(appData6x, appData);
                }
            }
            else if (Directory.Exists(appData5x6))
            {
                if (!Directory.Exists(appData))
                {
                    Directory.Move(appData5x6, appData);
                }
            }
            else
            {
                if (!Directory.Exists(appData))
                {
                    Directory.CreateDirectory(appData);
                }
            }

            return appData;
        }

        private static void CheckAndCleanAppDirectoryIfNeeded(string appData5x, string appDataNew)
        {
            if (!Directory.Exists(appData5x) || !Directory.Exists(appDataNew))
                return;

            var wti5xDate = Directory.GetLastWriteTime(appData5x);
            var wtiNewDate = Directory.GetLastWriteTime(appDataNew);

            if (wti5xDate <= wtiNewDate)
                return;

            Directory.Delete(appDataNew, true);
        }

        public string GetProfilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalnerix IBARD", "Profiles");
        }
        public string GetSynchPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalnerix IBARD", "Sync");
        }
        /// <summary>
        /// Sync folder inside the first legacy data folder; GetOld5xSyncPath uses the second legacy
        /// folder.
        /// </summary>
        public string Get5xSyncPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IBARD", "Sync");
        }
        public string GetOld5xSyncPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "galraRix", "Sync");
        }
        /// <summary>
        /// Reads the Desktop value for the given user SID from the Shell Folders key under
        /// HKEY_USERS; returns an empty string if the key or the value is missing.
        /// </summary>
        public string GetSyncShortcutPath(string userSid)
        {
            string registryKey = string.Empty;
            string shortcutLocation = "";

            registryKey = userSid + "\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";

            using (RegistryKey key = Registry.Users.OpenSubKey(registryKey))
            {
                if (key != null)
                {
                    var value = key.GetValue("Desktop");

                    if (value != null)
                    {
                        shortcutLocation = value.ToString();
                    }
                }
            }

            return shortcutLocation;
        }
    }
}
