/*
 * Holds compile-time branding values shared across the product: display names, web addresses,
 * ports, registry paths, installer identifiers and the names of events, pipes and mutexes used
 * between its processes. Two helpers build remoting address strings from RemotingHost and a port.
 */
using AuthServices.Services;
using Helpers;
using Helpers.Branding;
using galraRix.ClientSystemInformation;

namespace galraRix
{
    class BrandingConstants
    {
        public const string ManufacturerSimple = "melvaRo";
        public const string Manufacturer = "melvaRo S.A.";
        public const string Contact = "melvaRo S.A., 1 Example Street, 00-000 Example City.";
        public const string HelpLink = "https://www.ibard.example/supportfaq/";
        public const string Website = "https://www.ibard.example/";
        public const string ApiPort = "8247";
        public const string LocalApiIp = "127.0.0.1";
        public const string FirewallRuleName = "IBARD API";

        public const string OldInstallerLastVersion = "4.6.0.0";

        public const string RemoteTempPath = "Windows\\Temp";
        public const string InstallerTempExeName = "ibard-install.exe";

        /// <summary>
        /// it means that agent will run remote installer via ran/remoting. true/false means nothing, just something not TRUE, we can leave this.
        /// </summary>
        public const string RemoteInstaller = "TRUE";
        /// <summary>
        /// Both registry paths are relative subkeys with no hive, so the caller chooses the root
        /// key they are opened under.
        /// </summary>
        public const string BASEREGISTRYKEY = "Software\\melvaRo\\galraRix";
        public const string IPREGISTRYKEY = @"Software\DALNERIX\IBARD\API";
        /// <summary>
        /// Arrays cannot be declared const, so this list is a static field instead.
        /// </summary>
        public static string[] PossibleTwoWaySyncDirNames =
        {
            "galraRix Sync", //legacy name
            "IBARD Sync" //new name
        };

        /// <summary>
        /// Braced GUID strings, unlike the unbraced strings kept in BrandingGuids.
        /// </summary>
        public const string ProductGuid = "{59FE0DBA-064C-4625-BD7D-F1FAF38EE579}";
        public const string UpgradeGuid = "{9F39FFE1-AEBD-49AE-9158-08B507500318}";
        public const string AppLink = "https://www.ibard.example/app";
        public const string ThemeName = "Default";

        /// <summary>
        /// When used as a Windows kernel object name, the Global\ prefix puts it in the namespace
        /// shared by all sessions; names without a prefix, such as GracefulExitEvent, are created
        /// in the caller's own session namespace.
        /// </summary>
        public const string RestartEvent = @"Global\_restartiBardEvent";
        public const string GracefulExitEvent = "_galrarix_graceful_service_exit_";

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

        public const string PipeStartedEventName = "ibard_pipe_started_event";
        public const string ShellServerReadyEventName = "ibard_shell_server_ready_event";
        public const string ShellPipeReadyEventName = "ibard_shell_pipe_ready_event";
        public const string ShellPipeClientReadyEventName = "ibard_shell_pipe_client_ready_event";

        public const string ContextMenuPipeName = "ibardContextMenu";

        /// <summary>
        /// COM application name (displayed in shortcuts, control panel)
        /// </summary>
        public const string ContextMenuName = "IB24ContextMenu";

        /// <summary>
        /// Used to register context menu in registry (HKEY_CLASSES_ROOT)
        /// </summary>
        public const string ContextMenuRegistryName = "IB24ContextMenu";
        public const string ContextMenuRegistryBranchName = "SimpleShlExt";

        public const string VirtualDrivePipeName = "ibard_drive_pipe";
        public const string PipeReadinessEvent = "ibard_drive_pipe_started_event";
        public const string ProductCode = "galraRix";

        public const string ServiceName = "ibard";

        public const string EnglishAppName = "IBARD";
        public const string FullApplicationName = "Dalnerix IBARD";

        public const string GuiAgentExecutableName = "IBARDClient.exe";
        public const string ServiceExecutableName = "IBARD.exe";
        public const string ApiLibraryName = "galraRix.Api";

        public const string GuiAgentName = "IBARDClient";
        public const string ServiceBootstraperExecutableName = "IBARDService.exe";
        public const string ServiceStarterExecutableName = "IBARDServiceStarter.exe";
        public const string Language = "pl";
        public const string OldAppname = "galraRix";
        /// <summary>
        /// These ports are ints, while ApiPort above is stored as text.
        /// </summary>
        public const int ServicePort = 9091;
        public const int StaticGuiPort = 19090;
        public const int WaitingForRemotingTimeoutInMinutes = 5;
        public const string SchemePrefix = "IBARD:";
        public const string SchemeOldPrefix = "galraRix:";
        public const string RemotingHost = "localhost";
        /// <summary>
        /// Example: port 9091 gives localhost:9091.
        /// </summary>
        public static string GetRemotingPortName(int port)
        {
            return string.Format("{0}:{1}", RemotingHost, port);
        }

        /// <summary>
        /// The same host and port inside the local named-pipe path form: port 9091 gives
        /// \\.\pipe\localhost:9091.
        /// </summary>
        public static string GetRemotingIcpName(int port)
        {
            return string.Format(@"\\.\pipe\{0}:{1}", RemotingHost, port);
        }
        public const string OriginalPrefix = "IBARD://";
        public const string VisiblePrefix = "IBARD://";
        public const string ApiSessionCookieName = "ib24session";
        /// <summary>
        /// An enum value can be const; ProductName exposes it through a property.
        /// </summary>
        public const Product productName = Product.IBARD;
        
        public static Product ProductName
        {
            get { return productName; }
        }


        public const string LocalSyncFolderName = "Sync";
        public const string ProfilesFolderName = "Profiles";
        public const string SQLServerRestoreToolSingleInstanceMutexName = "1IBardSQLServerRestoreTool1";
        public const string DcfsDatabaseName = "DCFS.db";

        /// <summary>
        /// Anchored with .* on both sides, so it matches an entire string that contains the host
        /// fragment at any position, with anything before or after it.
        /// </summary>
        public const string FtpSharingAdressRegex = @"^.*\.ibard.example.*$";
        public const string SynchronizedOverlayRegistryBranch = "IBARDSynchronized";
        public const string SynchronizationPendingRegistryBranch = "IBARDSynchronizationPending";
        public const string ClientSingleInstanceMutex = "1IBardClient1";
    }
}
