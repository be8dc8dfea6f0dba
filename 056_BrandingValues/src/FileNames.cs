using System;
using System.IO;

namespace BrandingValues
{
    /// <summary>
    /// Module class for names of application files.
    /// </summary>
    public static class FileNames
    {
        /// <summary>
        /// Executable file name for SQLServerRestore utility.
        /// </summary>
        public const String ServerRestoreExecName = "SqlServerRestore.exe";

        public const String IB24VirtualDriveDll = "IB24VirtualDrive.dll";

        /// <summary>
        /// Library name with context menu implementation.
        /// </summary>
        public const String IB24ContextMenuDll = "IB24ContextMenu.dll";

        /// <summary>
        /// Profiles configuration file name.
        /// </summary>
        public const String ProfilesFileName = "profiles.dat";

        /// <summary>
        /// Name of a file containing a list of signers trusted for GA Apps.
        /// </summary>
        public const String TrustedApplicationsFileName = "trustedApps.xml";

        /// <summary>
        /// Name of a database file containing workflow information.
        /// </summary>
        public const String WorkflowDatabaseFileName = "workflow.db";

        public const String ActivitiesDatabaseFileName = "activities.db";

        /// <summary>
        /// Name of a database file containing synchronization information.
        /// </summary>
        public const String SynchronizationDatabaseFileName = "synch.dat";

        /// <summary>
        /// Name of transfer history file used by FTP manager.
        /// </summary>
        public const String TransferHistoryFileName = "history.dat";

        /// <summary>
        /// Encrypted profile configuration file name
        /// </summary>
        public const String ProfileConfigurationFileName = "profile.config";

        /// <summary>
        /// Configuration file name for encrypting key path.
        /// </summary>
        public const String EncryptingKeyPathFileName = "ePath.dat";

        /// <summary>
        /// Backup file name for automatic SQL Server maintenance.
        /// </summary>
        public const String SqlServerBackupFileName = "sqlServerBackup.dat";

        /// <summary>
        /// Launcher for the virtual drive.
        /// </summary>
        public const String VirtualDriveLauncherExe = "VirtualDriveLauncher.exe";

        /// <summary>
        /// Name of the executable file.
        /// </summary>
        public const String SqlServerRestoreToolExe = "restoreMsSqlApp.exe";

        /// <summary>
        /// Application data folder.
        /// </summary>
        public static readonly String AppDataFolder;

        public const String UserGuide = @"instrukcja.pdf";

        /// <summary>
        /// Global log filename.
        /// </summary>
        public const String GlobalLogFileName = "application.log";

        /// <summary>
        /// Template for archived global log names.
        /// </summary>
        public const String GlobalLogArchiveName = @"application.{#}";

        /// <summary>
        /// Name of subdirectory with user logs.
        /// </summary>
        public const String UserLogSubdirectoryName = "logs";

        /// <summary>
        /// Name of end-user log file.
        /// </summary>
        public const String UserLogFileName = "agent.log";

        /// <summary>
        /// Template for archived user log names.
        /// </summary>
        public const String UserArchivedFileName = @"agent.{#}";

        /// <summary>
        /// Number of global log files.
        /// </summary>
        public const Int32 GlobalLogFilesNumer = 10;

        /// <summary>
        /// Maximum number of user log files.
        /// </summary>
        public const Int32 UserLogFilesNumer = 10;

        /// <summary>
        /// Name of updater log file.
        /// </summary>
        public const String UpdaterLogFileName = "updater.log";

        /// <summary>
        /// Name of archived updater log.
        /// </summary>
        public const String UpdaterArchivedFileName = @"updater.{#}";


        /// <summary>
        /// Maximum number of updater log files.
        /// </summary>
        public const Int32 UpdaterLogFilesNumber = 10;


        /// <summary>
        /// Runs once before the first use of FileNames. Any exception from creating the folder
        /// surfaces as a TypeInitializationException, and the type then stays unusable for the rest
        /// of the process.
        /// </summary>
        static FileNames()
        {
            AppDataFolder = GetAppDataFolder();
        }

        private static String GetAppDataFolder()
        {
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            var newFolder = Path.Combine(commonAppData, Branding.AppName);
            var oldFolder = Path.Combine(commonAppData, Branding.OldAppname);
            // An existing folder under the old name takes priority, and it is used as it is. The
            // new folder is then neither created nor migrated to.
            if (Directory.Exists(oldFolder))
            {
                return oldFolder;
            }

            // CreateDirectory does nothing if the folder already exists, so this check only skips
            // a call that makes no change.
            if (!Directory.Exists(newFolder))
            {
                Directory.CreateDirectory(newFolder);
            }
            return newFolder;
        }
    }

    /// <summary>
    /// The order sets the numeric values, with IBARD equal to 0. Reordering or inserting members
    /// changes any values that have been stored as numbers.
    /// </summary>
    public enum Product
    {
        IBARD,
        ProDysk,
        MyDysk,
        BureauVallee
    }
}
