/*
 * Holds fixed file names used by the program and resolves the shared application data folder under
 * CommonApplicationData, preferring a legacy folder when it exists.
 */
using System;
using System.IO;

namespace galraRix
{
    internal static class FileNames
    {
        public const string ServerRestoreExecName = "SqlServerRestore.exe";

        public const string IB24VirtualDriveDll = "IB24VirtualDrive.dll";

        public const string IB24ContextMenuDll = "IB24ContextMenu.dll";

        public const string ProfilesFileName = "profiles.dat";
        public const string TrustedApplicationsFileName = "trustedApps.xml";
        public const string SynchronizationDatabaseFileName = "synch.dat";

        public const string TransferHistoryFileName = "history.dat";

        public const string ProfileConfigurationFileName = "profile.config";

        public const string EncryptingKeyPathFileName = "ePath.dat";

        public const string SqlServerBackupFileName = "sqlServerBackup.dat";

        public const string VirtualDriveLauncherExe = "VirtualDriveLauncher.exe";
        public const string SqlServerRestoreToolExe = "restoreMsSqlApp.exe";

        public const string UserGuide = @"instrukcja.pdf";

        private static string _appDataFolder;

        /// <summary>
        /// The first read calls GetAppDataFolder and caches its path, so later reads skip the
        /// directory checks and return that path even if the folders change.
        /// </summary>
        public static string AppDataFolder => _appDataFolder ?? (_appDataFolder = GetAppDataFolder());

        public static string GetAppDataFolder()
        {
            // Both candidate paths end with a backslash.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\IBARD\\";
            string oldPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\galraRix\\";
            // The legacy folder wins whenever it exists, even if the IBARD folder also exists. In
            // that case nothing is created.
            if (Directory.Exists(oldPath)) return oldPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
    }
}
