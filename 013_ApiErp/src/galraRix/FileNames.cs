/*
 * Names the files the product uses and locates its shared data folder under the machine-wide
 * application data directory. AppDataFolder resolves that folder on first read through
 * GetAppDataFolder and caches it in _appDataFolder. GetAppDataFolder prefers an existing older
 * "galraRix" folder and otherwise ensures the "IBARD" folder exists.
 */
using System;
using System.IO;

namespace galraRix
{
    static class FileNames
    {
        public const string ServerRestoreExecName = "SqlServerRestore.exe";
        public static string AppDataFolder
        {
            // The first read stores the result in _appDataFolder. Later reads skip the filesystem
            // checks and return the cached path.
            get => _appDataFolder ?? (_appDataFolder = GetAppDataFolder());
        }

        public const string
            IB24VirtualDriveDll = "IB24VirtualDrive.dll",
            IB24ContextMenuDll = "IB24ContextMenu.dll",
            ProfilesFileName = "profiles.dat",
            TrustedApplicationsFileName = "trustedApps.xml",
            SynchronizationDatabaseFileName = "synch.dat",
            TransferHistoryFileName = "history.dat",
            ProfileConfigurationFileName = "profile.config",
            EncryptingKeyPathFileName = "ePath.dat",
            SqlServerBackupFileName = "sqlServerBackup.dat",
            VirtualDriveLauncherExe = "VirtualDriveLauncher.exe",
            SqlServerRestoreToolExe = "restoreMsSqlApp.exe",
            UserGuide = "instrukcja.pdf";

        private static string _appDataFolder;

        /// <summary>
        /// Calling this directly bypasses the cache and repeats the directory checks. The returned
        /// path ends with a backslash, so a file name can be appended as is.
        /// </summary>
        public static string GetAppDataFolder()
        {

            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\IBARD\";
            string folderPathOld = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\galraRix\";

            // The older folder wins whenever it exists, even if the new one exists too, and
            // nothing is created in that case.
            if (Directory.Exists(folderPathOld))
                return folderPathOld;

            // The folder is created only when the older folder is absent and the new one does not
            // exist yet.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            return folderPath;
        }
    }
}
