/*
 * Starts the Mac sandbox host in a fixed order. First it sets the profiles SQLite database path
 * and migrates it. Next it registers services in the container and starts the ERP REST server with
 * the service administrator resolved from that container. Last it builds the core web host from
 * the same container and runs it until the host stops. A failed ERP server start is only logged,
 * so the web host still runs.
 */
using ApiCore;
using ApiErp;
using AuthServices;
using CoreLayer.OutOfContextDI;
using CoreStructure.HighLevelLogic;
using HighLevel.Managers.Paths;
using Helpers.Logging;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Profiles;
using Profiles.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using Unity;

namespace SandBoxMac
{
    public class AppRunner
    {
        private readonly MainContainerMac _mainContainer;
        private RestApiServer _restApiServer;

        public AppRunner(MainContainerMac mainContainer = null)
        {
            _mainContainer = mainContainer ?? new MainContainerMac(null);
        }

        public async Task Run()
        {
            InitProfilesDb();
            // Must run before StartErpApi and the host build, which both resolve from this
            // container.
            _mainContainer.RegisterServices();
            StartErpApi();
            // Awaiting RunAsync keeps Run pending for the web host's whole lifetime.
            await ApiCoreServer.CreateWebHostBuilder(_mainContainer.Container).Build().RunAsync();
        }

        private void InitProfilesDb()
        {
            IPaths paths = new MacPaths();
            CoreSettings.ProfDbPath = Path.Combine(paths.GetIbardFolderPath(), "prof.db");
            // The context is created only after ProfDbPath is assigned and is disposed right after
            // migrating.
            using var prof = new ProfContext();
            prof.Database.Migrate();
        }

        private void StartErpApi()
        {
            var serviceAdmin = _mainContainer.Container.Resolve<IServiceAdministrator>();
            _restApiServer = new RestApiServer(serviceAdmin);
            try
            {
                _restApiServer.Start();
            }
            catch (Exception ex)
            {
                IbardLogManager.ApplicationWideLogger.Error(ex);
            }
        }
    }

}
