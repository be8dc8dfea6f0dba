/*
 * Holds fixed file names and resolves the shared data folder under CommonApplicationData,
 * preferring an existing legacy galraRix folder over the IBARD one, which is created when missing.
 * AppDataFolder caches the first result for the rest of the process.
 */
namespace galraRix
{
    static class FileNames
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
        public const string UserGuide = "instrukcja.pdf";

        private static string _appDataFolder;
        public static string AppDataFolder
        {
            // Resolved once on first read; later reads return the cached path even if the folders
            // change on disk.
            get { return _appDataFolder ?? (_appDataFolder = FileNames.GetAppDataFolder()); }
        }

        public static string GetAppDataFolder()
        {
            // Both paths end in a backslash so a file name can be appended directly; with
            // C:\ProgramData as CommonApplicationData and no galraRix folder, AppDataFolder +
            // TrustedApplicationsFileName gives C:\ProgramData\IBARD\trustedApps.xml.
            var newAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\IBARD\";
            var oldAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\galraRix\";
            
            if ( System.IO.Directory.Exists(oldAppDataPath) )
            {
                return oldAppDataPath;
            }
            else
            {
                if (!System.IO.Directory.Exists(newAppDataPath))
                {
                    System.IO.Directory.CreateDirectory(newAppDataPath);
                }
                
                return newAppDataPath;
            }
        }
    }
}
