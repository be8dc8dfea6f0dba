/*
 * Builds the application's main Unity container for the platform chosen at construction.
 * RegisterServices runs every registration in a fixed order, because later steps resolve what
 * earlier ones registered. The platform paths feed the logger and the profiles database
 * initialization. The services from RegisterDependencies feed the service administrator, the
 * updater client settings and the MSSQL server name fetch. The container is public so callers can
 * resolve from it once RegisterServices has returned.
 */
using AuthServices.Services;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Communication.Communication;
using Communication.LogSender.BackendClient;
using Communication.SpringApi;
using CoreStructure.HighLevelLogic;
using DependencyInjectionConfiguration.Enums;
using DependencyInjectionConfiguration.UserContextDI;
using Helpers;
using Helpers.Logging;
using HighLevel.Managers.Paths;
using Microsoft.Extensions.DependencyInjection;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.MSSqlServerDbFacade.Providers;
using MSSqlServerBackup.MSSqlServerDbFacade.Helpers;
using NLog;
using Profiles;
using Profiles.Helpers;
using Profiles.Interfaces;
using Profiles.Models;
using System;
using Unity;
using UpdaterClient.DIContainer;
using WebSocketCommunication;


namespace DependencyInjectionConfiguration.OutOfContextDI
{
    public class MainContainer
    {
        private readonly UserFacadeType _userFacadeType;
        /// <summary>
        /// There is one container per MainContainer instance, and every Register method writes into
        /// it.
        /// </summary>
        public readonly IUnityContainer container = new UnityContainer();

        public MainContainer(UserFacadeType userFacadeType)
        {
            _userFacadeType = userFacadeType;
        }

        public void RegisterServices()
        {
            RegisterPaths();
            RegisterLogger();
            RegisterAppVersion();
            RegisterHttpClient();
            // This needs IPaths to be resolvable, so it must come after RegisterPaths.
            ProfilesDbInitializer.Initialize(container.Resolve<IPaths>());

            RegisterDependencies();

            // This comes after RegisterDependencies because the factory resolves the
            // authorization, token and authorized users services registered there.
            container.RegisterInstance<IServiceAdministrator>(GetServiceAdministrator());

            // Websocket middleware

            container.RegisterWebSocketComponents();

            // Updates

            RegisterUpdaterClientComponents();

            // fetch instances for MSSQL servers
            MSSQLServerFetcher.FetchMsSQLServerNames(container.Resolve<IMSSQLServerProvider>());
        }

        /// <summary>
        /// The singletons give one shared instance per container, while the two RegisterType lines
        /// construct a new log provider and log sender on every resolve.
        /// </summary>
        private void RegisterDependencies()
        {
            container.RegisterInstance<ISystemInformation>(new SimpleSystemInformation());
            container.RegisterSingleton<ProfContext>();
            container.RegisterSingleton<IIB24Profiles, IB24Profiles>();
            container.RegisterSingleton<IGlobalServersAddressing, GlobalServersAddressing>();
            container.RegisterSingleton<IProfilesMappingManager, ProfilesMappingManager>();
            container.RegisterSingleton<IbardLogManager>();
            container.RegisterType<IApplicationLogProvider, ApplicationLogProvider>(); // application-wide logs
            container.RegisterType<ILogSenderClient, LogSenderLoggedInUserClient>(); // sending error logs to backend
            container.RegisterSingleton<IMSSQLServerProvider, MSSQLServerProvider>();
            container.RegisterSingleton<IRidProvider, RidProvider>();
            container.RegisterSingleton<IAuthorizationService, AuthorizationService>(); // authorization with profile
            container.RegisterSingleton<ITokenService, TokenService>(); // token
            container.RegisterSingleton<IAuthorizedUsersService, AuthorizedUsersService>();
        }

        private ServiceAdministrator GetServiceAdministrator()
        {
            return ServiceAdministratorFactory.Create(_userFacadeType, container);
        }

        private void RegisterHttpClient()
        {
            // A new, empty ServiceCollection is handed to the builder along with the Unity
            // container, and the builder's Build call performs the registration.
            var serviceCollection = new ServiceCollection();
            new HttpClientBuilder(serviceCollection)
                .WithDefaultSettings()
                .Build(container);
        }

        private void RegisterUpdaterClientComponents()
        {
            // Both values are read once here, so the updater client is registered with the backend
            // address and auto-update flag as they stand at startup; later changes to either are
            // not seen by this call.
            var baseAddress = container.Resolve<IGlobalServersAddressing>().GetCurrentAddress(AddressName.BackendApi);
            bool autoUpdateIsOn = container.Resolve<IIB24Profiles>().GetSettings().AutoUpdate;
            container.RegisterUpdaterClientComponents(baseAddress, autoUpdateIsOn);
        }

        private void RegisterPaths()
        {
            // IPaths is registered as a transient type, so every resolve constructs a fresh
            // WindowsPaths or MacPaths; any other enum value stops startup with an exception.
            switch (_userFacadeType)
            {
                case UserFacadeType.WindowsUserFacade:
                    container.RegisterType<IPaths, WindowsPaths>();
                    break;
                case UserFacadeType.MacUserFacade:
                    container.RegisterType<IPaths, MacPaths>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(_userFacadeType), _userFacadeType, null);
            }
        }

        private void RegisterLogger()
        {
            // This requires RegisterPaths to have run. The logger is created under the folder the
            // platform paths report, and that same object is then registered as ILogger.
            var paths = container.Resolve<IPaths>();
            IbardLogManager.SetApplicationWideLogger(IbardLogManager.CreateApplicationWideLogger(paths.GetIbardFolderPath()));
            container.RegisterInstance<ILogger>(IbardLogManager.ApplicationWideLogger);
        }

        private void RegisterAppVersion()
        {
            // AppVersion is registered as a singleton, so the instance resolved for this log line
            // is the same one later consumers receive.
            container.RegisterSingleton<AppVersion>();
            AppLoggerWrapper.Info("Application starting, version: " + container.Resolve<AppVersion>().Version);
        }
    }
}
