/*
 * Keeps the product's branding values in one place: display and product names, executable and
 * config file names, registry keys, named event, mutex and pipe names, ports and URI scheme
 * prefixes. Several values exist in both a current and an older form so code can recognise either,
 * such as SchemePrefix and SchemeOldPrefix, the two entries of PossibleTwoWaySyncDirNames, and
 * OldAppname. Two helpers build remoting endpoint names from RemotingHost and a port number.
 */
using Helpers;
using Helpers.Branding;
using Helpers.Consts;

namespace galraRix
{
    class BrandingConstants
    {
        #region BrandingService dependent constants

        /// <summary>
        /// Names starting with "Global\" put a Windows kernel event in the global namespace, so it
        /// is visible across sessions. GracefulExitEvent and the pipe event names further down have
        /// no prefix, so they live in the session-local namespace.
        /// </summary>
        public const string
            ManufacturerSimple = "melvaRo",
            Manufacturer = "melvaRo S.A.",
            Contact = "melvaRo S.A., 1 Sample Street, 00-000 Sampletown.",
            HelpLink = "https://www.product.example/supportfaq/",
            Website = "https://www.product.example/",
            ApiPort = "8247",
            LocalApiIp = "127.0.0.1",
            FirewallRuleName = "IBARD API",
            OldInstallerLastVersion = "4.6.0.0",
            RemoteTempPath = @"Windows\Temp",
            InstallerTempExeName = "ibard-install.exe",
            RemoteInstaller = @"TRUE",
            BASEREGISTRYKEY = @"Software\melvaRo\galraRix",
            IPREGISTRYKEY = @"Software\DALNERIX\IBARD\API",
            ProductGuid = "{59FE0DBA-064C-4625-BD7D-F1FAF38EE579}",
            UpgradeGuid = "{9F39FFE1-AEBD-49AE-9158-08B507500318}",
            AppLink = "https://www.product.example/app",
            ThemeName = "Default",
            RestartEvent = @"Global\_restartiBardEvent",
            GracefulExitEvent = "_galrarix_graceful_service_exit_";

        public const string ConfigFileName = "bootsrapper.config";
        public const string AppConfigFileName = "application.config";
        public const string AutostartArgName = "autostart";
        public const string ShutdownArgName = "shutdown";

        public const string RemotingReadyEventName = @"Global\1IB24RemotingReady1";

        public const string AppName = "IBARD";
        public const string InstallatorAppName = "Dalnerix IBARD";
        public const string AssemblyAppName = "IBARD";
        public const string AppServiceName = "IBARDService";
        public const string RemotingGUIReadyEventName = @"Global\1IB24GuiRemotingReady1";
        public const string HostIPCArg = "hostingProcessServiceUri";
        public const string DefaultKeyFileName = "IBARD.key";
        /// <summary>
        /// Lists both the current and the older sync folder name so a lookup can match either. It
        /// is a static array because C# const cannot hold arrays.
        /// </summary>
        public static string[] PossibleTwoWaySyncDirNames = new[] { "galraRix Sync", "IBARD Sync" };

        public const string
            PipeStartedEventName = @"ibard_pipe_started_event",
            ShellServerReadyEventName = @"ibard_shell_server_ready_event",
            ShellPipeReadyEventName = @"ibard_shell_pipe_ready_event",
            ShellPipeClientReadyEventName = @"ibard_shell_pipe_client_ready_event",
            ContextMenuPipeName = @"ibardContextMenu",
            ContextMenuName = @"IB24ContextMenu",
            ContextMenuRegistryName = @"IB24ContextMenu",
            ContextMenuRegistryBranchName = @"SimpleShlExt",
            VirtualDrivePipeName = @"ibard_drive_pipe",
            PipeReadinessEvent = "ibard_drive_pipe_started_event",
            ProductCode = "galraRix",
            ServiceName = "ibard",

            EnglishAppName = "IBARD",
            FullApplicationName = "Dalnerix IBARD",

            GuiAgentExecutableName = "IBARDClient.exe",
            ServiceExecutableName = "IBARD.exe",
            ApiLibraryName = "galraRix.Api",
            GuiAgentName = "IBARDClient",
            ServiceBootstraperExecutableName = "IBARDService.exe",
            ServiceStarterExecutableName = "IBARDServiceStarter.exe",
            Language = "pl",

            OldAppname = "galraRix";

        /// <summary>
        /// ServicePort and StaticGuiPort are plain numbers. GetRemotingPortName and
        /// GetRemotingIcpName combine such a port with RemotingHost.
        /// </summary>
        public const int ServicePort = 9091;
        public const int StaticGuiPort = 19090;
        public const int WaitingForRemotingTimeoutInMinutes = 5;

        public const string SchemePrefix = "IBARD:";
        public const string SchemeOldPrefix = "galraRix:";

        public const string RemotingHost = "localhost";

        /// <summary>
        /// Both prefixes are currently identical, so swapping one for the other yields the same
        /// text until one of them is changed.
        /// </summary>
        public const string OriginalPrefix = "IBARD://";
        public const string VisiblePrefix = "IBARD://";

        public const string ApiSessionCookieName = "ib24session";

        /// <summary>
        /// Both members yield the same enum value. The const is copied into referencing assemblies
        /// at compile time, while the property is read at run time, so only the property picks up a
        /// change without recompiling callers.
        /// </summary>
        public const Helpers.Consts.Product productName = Helpers.Consts.Product.IBARD;

        public static Helpers.Consts.Product ProductName => Helpers.Consts.Product.IBARD;

        public const string
            LocalSyncFolderName = "Sync",
            ProfilesFolderName = "Profiles",
            SQLServerRestoreToolSingleInstanceMutexName = "1IBardSQLServerRestoreTool1",
            DcfsDatabaseName = "DCFS.db",
            FtpSharingAdressRegex = @"^.*\.product.example.*$",
            SynchronizedOverlayRegistryBranch = "IBARDSynchronized",
            SynchronizationPendingRegistryBranch = "IBARDSynchronizationPending",
            ClientSingleInstanceMutex = "1IBardClient1";
        #endregion

        /// <summary>
        /// Joins host and port with a colon. For example, port 9091 gives "localhost:9091".
        /// </summary>
        public static string GetRemotingPortName(int port)
        {
            return string.Format("{0}:{1}", BrandingConstants.RemotingHost, port);
        }

        /// <summary>
        /// The doubled backslashes in this normal string literal produce single ones. For example,
        /// port 9091 gives \\.\pipe\localhost:9091, a local named-pipe path whose pipe name is
        /// "localhost:9091".
        /// </summary>
        public static string GetRemotingIcpName(int port)
        {
            return string.Format("\\\\.\\pipe\\{0}:{1}", BrandingConstants.RemotingHost, port);
        }
    }
}
