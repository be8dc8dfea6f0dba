#define Ibard

using System;

namespace galraRix
{
    class BrandingConstants
    {
        #region branding constants

        public const string ManufacturerSimple = "melvaRo";
        public const string Manufacturer = "melvaRo S.A.";

        public const string Contact = "Vendor S.A., ul. Przykładowa 1, 00-000 Miasto.";
        public const string HelpLink = "https://www.vendor.example/supportfaq/";

        public const string Website = "https://www.vendor.example/";

        public const string ApiPort = "8247"; 

        public const string LocalApiIp = "127.0.0.1";

        public const string FirewallRuleName = "IBARD API";

        public const string OldInstallerLastVersion = "4.6.0.0";
        public const string RemoteTempPath = "Windows\\Temp";
        public const string InstallerTempExeName = "ibard-install.exe";

        public const string RemoteInstaller = "TRUE";

        public const string BASEREGISTRYKEY = @"Software\melvaRo\galraRix";
        public const string IPREGISTRYKEY = @"Software\DALNERIX\IBARD\API";

        /// <summary>
        /// Guid stały dla danego instalatora.
        /// </summary>
        public const string ProductGuid = "{59FE0DBA-064C-4625-BD7D-F1FAF38EE579}";
        /// <summary>
        /// Guid aktualizacji stały dla danego instalatora.
        /// </summary>
        public const string UpgradeGuid = "{9F39FFE1-AEBD-49AE-9158-08B507500318}";

        /// <summary>
        /// Link do klienta
        /// </summary>
        public const string AppLink = @"https://www.vendor.example/app";

        public const string ThemeName = "Default";

        public const string RestartEvent = "Global\\_restartiBardEvent";

        public const string GracefulExitEvent = "_galrarix_graceful_service_exit_";

        public const string ConfigFileName = "bootsrapper.config";

        public const string AppConfigFileName = "application.config";

        public const string AutostartArgName = "autostart";

        public const string ShutdownArgName = "shutdown";

        public const string RemotingReadyEventName = "Global\\1IB24RemotingReady1";

        /// <summary>
        /// Nazwa aplikacji.
        /// </summary>
#if Ibard
        public const string AppName = "IBARD";
#else
#error nierozpoznana wersja
#endif

        public const string InstallatorAppName = BrandingConstants.FullApplicationName;

        public const string AssemblyAppName = AppName;

        /// <summary>
        /// Nazwa usługi aplikacji
        /// </summary>
#if Ibard
        public const string AppServiceName = "IBARDService";
#else
#error nierozpoznana wersja
#endif

        public const string RemotingGUIReadyEventName = "Global\\1IB24GuiRemotingReady1";

        public const string HostIPCArg = "hostingProcessServiceUri";

        public const string DefaultKeyFileName = "IBARD.key";

        public static string[] PossibleTwoWaySyncDirNames = new string [] {"galraRix Sync", "IBARD Sync", };

        #region Menu kontekstowe

        /// <summary>
        /// Nazwa eventa mówiącego, że pipe wystartował.
        /// </summary>
        public const string PipeStartedEventName = "ibard_pipe_started_event";

        /// <summary>
        /// Nazwa eventa mówiącego, że serwer obsługujący shell wystartował i jest gotów.
        /// </summary>
        public const string ShellServerReadyEventName = "ibard_shell_server_ready_event";

        /// <summary>
        /// Nazwa eventa mówiącego, że pipe modułu IB24ContextMenuProxy wystartował
        /// i jest gotów
        /// </summary>
        public const string ShellPipeReadyEventName = "ibard_shell_pipe_ready_event";

        /// <summary>
        /// Nazwa eventa mówiącego, że klient pipe'a modułu IB24ContextMenuProxy
        /// jest gotów
        /// </summary>
        public const string ShellPipeClientReadyEventName = "ibard_shell_pipe_client_ready_event";

        public const string ContextMenuPipeName = "ibardContextMenu";

        public const string ContextMenuName = "IB24ContextMenu";

        public const string ContextMenuRegistryName = "IB24ContextMenu";

        public const string ContextMenuRegistryBranchName = "SimpleShlExt";

        #endregion

        #region Dysk wirtualny

        /// <summary>
        /// Nazwa pipe'a, przez który klient łączy się z serwerem odpowiedzialnym
        /// za dysk wirtualny
        /// </summary>
        public const string VirtualDrivePipeName = "ibard_drive_pipe";

        /// <summary>
        /// Event sygnalizujący gotowość dysku wirtualnego do pracy
        /// </summary>
        public const string PipeReadinessEvent = "ibard_drive_pipe_started_event";

        #endregion Dysk wirtualny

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

        /// <summary>
        /// Do migracji danych użytkownika
        /// </summary>
        public const string OldAppname = "galraRix";

        public const int ServicePort = 9091;

        public const int StaticGuiPort = 19090; // statyczny port

        public const int WaitingForRemotingTimeoutInMinutes = 5;

        public const string SchemePrefix = @"IBARD:"; /* final slashes are windows'es idea */
        public const string SchemeOldPrefix = @"galraRix:";

        public const string RemotingHost = "localhost";

        public const string OriginalPrefix = "IBARD://";
        public const string VisiblePrefix = "IBARD://";

        public const string ApiSessionCookieName = "ib24session";

        public static Product ProductName =>
#if Ibard
            Product.IBARD;
#else
#error nierozpoznana wersja
#endif

        public const Product productName =
#if Ibard
            Product.IBARD;
#else
#error nierozpoznana wersja
#endif

        public static string GetRemotingPortName(int port)
        {
            return $"{RemotingHost}:{port}";
        }

        public static string GetRemotingIcpName(int port)
        {
            return $"\\\\.\\pipe\\{RemotingHost}:{port}";
        }

        public const string LocalSyncFolderName = "Sync";
        public const string ProfilesFolderName = "Profiles";

        public const string SQLServerRestoreToolSingleInstanceMutexName = "1IBardSQLServerRestoreTool1";

        public const string DcfsDatabaseName = "DCFS.db";

        public const string FtpSharingAdressRegex = @"^.*\.vendor.example.*$";

        public const string SynchronizedOverlayRegistryBranch = "IBARDSynchronized";
        public const string SynchronizationPendingRegistryBranch = "IBARDSynchronizationPending";

        public const string ClientSingleInstanceMutex = "1IBardClient1";

        #endregion
    }
}
