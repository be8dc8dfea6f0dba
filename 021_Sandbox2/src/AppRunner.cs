/*
 * Boots the service host. The constructor fills the DI container and resolves the service
 * administrator. Run then starts the ERP REST server and remoting on a background task, waits
 * until the HTTP API port is free, and finally runs the ASP.NET Core web host built on the same
 * container.
 */
using System;
using System.Threading.Tasks;

using DependencyInjectionConfiguration.OutOfContextDI;

using Helpers.Logging;

using ApiErp;

using AuthServices.Services.Interfaces;

using galraRix.Api.Remoting;
using Sandbox2.Helpers;

using Api;

using Microsoft.AspNetCore.Hosting;

using Unity;

namespace Sandbox2
{
    public class AppRunner
    {
        /// <summary>
        /// Container created with the Windows user facade; its registrations must run before
        /// anything is resolved from it.
        /// </summary>
        private readonly MainContainer _mainContainer = new MainContainer(DependencyInjectionConfiguration.Enums.UserFacadeType.WindowsUserFacade);
        private readonly IServiceAdministrator _serviceAdministrator;
        private RestApiServer _restApiServer;
        private readonly PortChecker _portChecker = new PortChecker();

        public AppRunner()
        {
            RegisterServices();
            // Resolved only after RegisterServices, since the container has no registrations
            // before that.
            _serviceAdministrator = _mainContainer.container.Resolve<IServiceAdministrator>();
        }

        public async Task Run()
        {
            // Returns at once without awaiting, so the ERP side starts in parallel with the port
            // check and the web host.
            StartErpApiIfNeeded();
            _portChecker.EnsureHttpPortIsFreeWithRetry();
            await StartApiServer();
        }

        private void RegisterServices()
        {
            _mainContainer.RegisterServices();
            AppLoggerWrapper.Info("Registered services");
        }

        private void StartErpApiIfNeeded()
        {
            AppLoggerWrapper.Info("Starting ERP API");
            
                Task.Run(() =>
                {
                    StartErpApi();
                    MainLogicV2.StartRemoting(_serviceAdministrator);
                    AppLoggerWrapper.Info("ERP API running");
                });

        }

        private async Task StartApiServer()
        {
            AppLoggerWrapper.Info("Creating web host");
            var webHost = ApiServer.CreateWebHostBuilder(_mainContainer.container).Build();
            await webHost.RunAsync();
        }

        private void StartErpApi()
        {
            _restApiServer = new RestApiServer(_serviceAdministrator);

            try
            {
                _restApiServer.Start();
            }
            catch (Exception ex)
            {
                AppLoggerWrapper.Error("Failed to start ERP API", ex);
            }
        }

    }


}
