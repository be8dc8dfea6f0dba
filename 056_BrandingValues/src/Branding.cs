using System;
using System.IO;

namespace BrandingValues
{
    /// <summary>
    /// Holds fixed branding values shared across the client. Consts are copied into the calling
    /// assemblies when they are built, so changing one here needs those assemblies rebuilt.
    /// </summary>
    public class Branding
    {
        /// <summary>
        /// Product tag.
        /// </summary>
        public const string ProductCode = "galraRix";

        public const string GuiAgentExecutableName = "IBARDClient.exe";

        /// <summary>
        /// Active names of 2-way synchroniztion folders
        /// </summary>
        public static string[] PossibleTwoWaySyncDirNames = new[] { "galraRix Sync", "IBARD Sync" };

        /// <summary>
        /// Also serves as the old data folder name under common application data and as the base of
        /// SchemeOldPrefix. Renaming it changes both.
        /// </summary>
        public const string OldAppname = "galraRix";

        /// <summary>
        /// Flat schemeId prefix.
        /// </summary>
        public const string SchemePrefix = "IBARD:";

        /// <summary>
        /// old flat schemeId prefix
        /// </summary>
        public const string SchemeOldPrefix = OldAppname + ":";

        public const string RemotingHost = "localhost";

        /// <summary>
        /// Product  type.
        /// </summary>
        public const Product ProductName = Product.IBARD;

        /// <summary>
        /// Name of local folder with sync files.
        /// </summary>
        public const string LocalSyncFolderName = "Sync";

        /// <summary>
        /// Name of folder holding profile information.
        /// </summary>
        public const string ProfilesFolderName = "Profiles";

        /// <summary>
        /// Name of folder where temporary profile files are saved.
        /// </summary>
        public const string ProfileTempFolderName = "Temp";

        /// <summary>
        /// This name must match across every process that checks for a running instance. Changing
        /// it lets a second copy start next to an older one.
        /// </summary>
        public const string SQLServerRestoreToolSingleInstanceMutexName = "1IBardSQLServerRestoreTool1";
        public const string Launcher = "Launcher";
        public const string LauncherExe = "Launcher.exe";
        public const string AgentParameter = "-agent";
        public const string ClientParameter = "-client";
        public static string GetLauncherAbsolutePath()
        {
            // The launcher is looked up two directory levels above the running assembly's base
            // directory, so this only resolves correctly when the caller is installed exactly two
            // levels below the main install folder. GetFullPath collapses the "..\..\" segments
            // into an absolute path.
            var mainDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\"));
            var launcherDir = Path.Combine(mainDir, Launcher);
            var launcherPath = Path.Combine(launcherDir, LauncherExe);
            return launcherPath;
        }

        /// <summary>
        /// Local profiles database name.
        /// </summary>
        public const String ProfDb = "prof.db";

        /// <summary>
        /// Data folder name for 5.x versions.
        /// </summary>
        public const String Ibard5xDataFolderName = "IBARD";

        /// <summary>
        /// Data folder name for 6.x versions.
        /// </summary>
        public const String Ibard6xDataFolderName = "Dalnerix IBARD 6";

        /// <summary>
        /// Port for Windows Service communication.
        /// </summary>
        public const Int32 ServicePort = 9091;

        /// <summary>
        /// Application display name.
        /// </summary>
        public const String AppName = "Dalnerix IBARD";

        /// <summary>
        /// Port for API communication.
        /// </summary>
        public const Int32 ServiceApiPort = 8248;

        /// <summary>
        /// ERP port for API communication.
        /// </summary>
        public const Int32 ErpApiPort = 8247;

        /// <summary>
        /// Windows service name for Guardian Angel.
        /// </summary>
        public const String GaServiceName = "ibard";

        /// <summary>
        /// Service windows name.
        /// </summary>
        public const String WindowsServiceName = "IBARDService";

        /// <summary>
        /// API session cookie name
        /// </summary>
        public const String ApiSessionCookieName = "ib24session";

        /// <summary>
        /// API region cookie name
        /// </summary>
        public const String RegionCookieName = "ib-region";

        /// <summary>
        /// Sso Production Env
        /// </summary>
        public const Boolean SsoProductionEnv = true;

        /// <summary>
        /// ERP API availability
        /// </summary>
        public const Boolean ErpApiAvailable = true;

        /// <summary>
        /// Name of sync shortcut.
        /// </summary>
        public const String SyncShortcutName = "IBARD Sync.lnk";

        /// <summary>
        /// Name of app icon file.
        /// </summary>
        public const String IconName = "AppIcon.ico";

        /// <summary>
        /// Turns more detailed logging.
        /// </summary>
        public const Boolean UseExtendedLogging = false;

        /// <summary>
        /// Registry key for synchronized state of folder.
        /// </summary>
        public const String SynchronizedOverlayRegistryBranch = @"IBARDSynchronized";
        /// <summary>
        /// Registry key for the pending-synchronization state of a folder. It pairs with
        /// SynchronizedOverlayRegistryBranch.
        /// </summary>
        public const String SynchronizationPendingRegistryBranch = @"IBARDSynchronizationPending";

        /// <summary>
        /// Single instance GUI - IBARD Client 6 program
        /// </summary>
        public const string ClientSingleInstanceMutex = @"1IBardClient1";

        /// <summary>
        /// Get arguments for remting client communication.
        /// </summary>
        /// <param name="port">Port for communication.</param>
        /// <returns>Host and port argument parameter.</returns>
        public static String GetRemotingPortName(Int32 port)
        {
            // Gives "localhost:9091" for port 9091. The host part is always RemotingHost, so only
            // the port varies between callers.
            return String.Format("{0}:{1}",
                RemotingHost, port);
        }

        public static string GetRemotingIcpName(Int32 port)
        {
            // Gives the named pipe path "\\.\pipe\localhost:9091" for port 9091. The colon and
            // port form part of the pipe name itself, so every side of the channel must build it
            // through this method to match.
            return String.Format("\\\\.\\pipe\\{0}:{1}", RemotingHost, port);
        }
    }
}
