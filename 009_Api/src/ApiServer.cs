/*
 * Builds and starts the ASP.NET Core web host that serves the API. Kestrel listens on every
 * network interface at the branded service port, and NLog is the only logging output. Startup sets
 * up the pipeline, and the Unity container passed to Start is registered as a singleton so Startup
 * can take it over as the app's service provider.
 */
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Unity;
using NLog.Web;

namespace Api
{
    public class ApiServer
    {
        public void Start(IUnityContainer unityContainer)
        {
            // Start returns without waiting for the task RunAsync returns to complete.
            CreateWebHostBuilder(unityContainer)
                .Build()
                .RunAsync();
        }

        public static IWebHostBuilder CreateWebHostBuilder(IUnityContainer unityContainer) =>
            WebHost.CreateDefaultBuilder()
                .UseUrls($"http://*:{BrandingValues.Branding.ServiceApiPort}")
                .UseKestrel(config =>
                {
                    // The response omits the Server header.
                    config.AddServerHeader = false;
                })
                .ConfigureLogging((builder) =>
                {
                    // Removing the default providers leaves NLog as the only log output.
                    builder.ClearProviders();
                    builder.SetMinimumLevel(LogLevel.Trace);
                })
                .UseNLog()
                .UseStartup<Startup>()
                .ConfigureServices(x => x.AddSingleton(unityContainer));
    }
}
