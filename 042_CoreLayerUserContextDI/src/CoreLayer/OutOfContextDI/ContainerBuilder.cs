/*
 * Builds the application-wide Unity container outside any user context. A platform wrapper creates
 * or takes a container, registers its IPaths implementation, builds the application-wide logger
 * from the folder path IPaths reports and registers it, then passes the same container to
 * MainContainer. MainContainer registers the shared services and the facade the service
 * administrator uses. Order matters, because some registrations resolve services while the
 * container is still being filled.
 */
using System;
using Unity;
using HighLevel.Managers.Paths;
using CoreStructure.HighLevelLogic;
using NLog;
using AuthServices;
using Profiles.Models;
using Communication.SpringApi;
using Communication.SSO;
using Communication;
using Communication.Communication;
using Profiles;
using Profiles.Interfaces;
using Helpers.Logging;
using CoreLayer.UserContextDI;
using Helpers;
using Communication.LogSending;
using UpdaterClient.DIContainer;
using WebSocketCommunication;

namespace CoreLayer.OutOfContextDI
{
    /// <summary>
    /// Selects which facade the service administrator resolves; a value outside these two members
    /// falls back to the Windows facade.
    /// </summary>
    enum UserFacadeType
    {
        WindowsUserFacade,
        MacUserFacade
    }
    /// <summary>
    /// Registers the platform-independent services into a container that it may share with a
    /// platform wrapper.
    /// </summary>
    class MainContainer
    {
        readonly IUnityContainer _container;

        public MainContainer(IUnityContainer container = null)
        {
            _container = container ?? new UnityContainer();
        }

        internal void RegisterServices(UserFacadeType userFacadeType)
        {
            _container.RegisterInstance<ISystemInformation>(new SimpleSystemInformation());
            _container.RegisterSingleton<ProfContext>();
            _container.RegisterSingleton<IIB24Profiles, IB24Profiles>();

            _container.RegisterSingleton<IServersAddressing, ServersAddressing>();
            _container.RegisterSingleton<ProfilesMappingManager>();
            _container.RegisterSingleton<IbardLogManager>();
            _container.RegisterSingleton<ApplicationLogProvider>();
            _container.RegisterInstance(new LogSenderOptions(new Uri("http://localhost")));
            _container.RegisterSingleton<ApplicationLogSender>();
            _container.RegisterSingleton<DirectLogSending>();
            _container.RegisterSingleton<IRidProvider, RidProvider>();
            _container.RegisterSingleton<IBARDConnector>();
            _container.RegisterSingleton<IUserSessionMaintainer, SessionMaintainer>();
            _container.RegisterSingleton<IHttpClientFactory, HttpClientFactory>();
            _container.RegisterSingleton<IAuthorizationManager, AuthorizationManager>();
            _container.RegisterInstance<IServiceAdministrator>(GetServiceAdministrator(userFacadeType));
            _container.RegisterWebSocketComponents();

            // Resolves two of the singletons registered above during registration, so this call
            // must stay last: the updater components get the updates server address and the
            // AutoUpdate setting as they are at this moment, and those singleton instances are
            // created here.
            _container.RegisterUpdaterClientComponents(_container.Resolve<IServersAddressing>().GetCurrentAddress(AddressName.UpdatesServerAddress), _container.Resolve<IIB24Profiles>().GetSettings().AutoUpdate);
        }

        /// <summary>
        /// Each branch wraps a delegate that resolves the facade from the container only when the
        /// delegate is invoked, and its argument is ignored; an unknown facade type gets the
        /// Windows facade.
        /// </summary>
        internal ServiceAdministrator GetServiceAdministrator(UserFacadeType userFacadeType)
        {
            switch (userFacadeType)
            {
                case UserFacadeType.WindowsUserFacade:
                    return new ServiceAdministrator(x =>
                    {
                        return _container.Resolve<WindowsUserFacade>();
                    }, _container);
                case UserFacadeType.MacUserFacade:
                    return new ServiceAdministrator(x =>
                    {
                        return _container.Resolve<MacUserFacade>();
                    }, _container);
                default:
                    return new ServiceAdministrator(x =>
                    {
                        return _container.Resolve<WindowsUserFacade>();
                    }, _container);

            }
        }
    }

    public class MainContainerMac
    {
        public IUnityContainer Container;
        readonly MainContainer _mainContainer;

        public MainContainerMac(IUnityContainer container = null)
        {
            Container = container ?? new UnityContainer();
            // The same container is passed to MainContainer, so the shared registrations land next
            // to the Mac-specific ones and can be resolved through the public Container.
            _mainContainer = new MainContainer(Container);
        }

        public void RegisterServices()
        {

            // IPaths must be registered first, because the next line resolves it to find the
            // folder for the application-wide logger.
            Container.RegisterType<IPaths, MacPaths>();

            IbardLogManager.SetApplicationWideLogger(IbardLogManager.CreateApplicationWideLogger(Container.Resolve<IPaths>().GetIbardFolderPath()));
            var logger = IbardLogManager.ApplicationWideLogger;
            // The logger is stored statically and is also registered as an instance, so every
            // resolve of its type returns that same logger.
            Container.RegisterInstance(logger);

            _mainContainer.RegisterServices(UserFacadeType.MacUserFacade);
        }
    }
    public class MainContainerWindows
    {
        public IUnityContainer Container;
        readonly MainContainer _mainContainer;
        public MainContainerWindows(IUnityContainer container = null)
        {
            Container = container ?? new UnityContainer();
            _mainContainer = new MainContainer(Container);
        }

        public void RegisterServices()
        {

            // Same order as the Mac wrapper: paths, then the logger built from their folder path,
            // then the shared registrations with the Windows facade.
            Container.RegisterType<IPaths, WindowsPaths>();

            IbardLogManager.SetApplicationWideLogger(IbardLogManager.CreateApplicationWideLogger(Container.Resolve<IPaths>().GetIbardFolderPath()));
            var logger = IbardLogManager.ApplicationWideLogger;
            Container.RegisterInstance(logger);

            _mainContainer.RegisterServices(UserFacadeType.WindowsUserFacade);
        }
    }


}
