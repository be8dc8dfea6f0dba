/*
 * Configures the ASP.NET Core app that ApiServer builds. MVC takes its controllers from the
 * ApiControllers assembly and uses custom JSON settings. The framework's service provider is
 * replaced by one backed by the Unity container that ApiServer registered. Configure then adds
 * exception handling, user lookup, request logging, web sockets and MVC, in that order. Startup
 * finishes only after remembered users have been re-authorized.
 */
using ApiControllers.Middleware;
using ApiControllers.Middleware.Helpers;
using Api.UnityConfiguration;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using NLog;
using Schedules.Converters.JsonConverters;
using System;
using System.Linq;
using System.Reflection;
using Unity;
using Unity.Microsoft.DependencyInjection;
using WebSocketCommunication;
using Schedules;
using Schedules.TimeSettings;
using Schedules.AppTriggers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using AuthServices.Services.Interfaces;

namespace Api
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }       

        public IServiceProvider ConfigureServices(IServiceCollection services)
        {
            // Assembly.Load throws if ApiControllers cannot be found, which stops startup.
            var controllerAssembly = Assembly.Load("ApiControllers");

            services.AddMvc()
                .SetCompatibilityVersion(CompatibilityVersion.Version_2_1)
                .AddApplicationPart(controllerAssembly)
                .AddControllersAsServices()
                .AddJsonOptions(options =>
                {
                    // Property names are written in camelCase.
                    options.SerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                    // With true as the last argument, enums are written as camelCase strings, and
                    // integer enum values are still accepted on input.
                    options.SerializerSettings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter(new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy(), true));
                    options.SerializerSettings.Converters.Add(new JsonTimeSettingsConverter<BaseTimeOption>());
                    options.SerializerSettings.Converters.Add(new JsonTriggerConverter<Trigger>());
                    // Circular references are skipped during serialization instead of throwing an
                    // error.
                    options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                    // Properties with null values are left out of the JSON.
                    options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                });

            // Single throws if there are zero or several IUnityContainer registrations, and the as
            // cast gives null if the instance is not a concrete UnityContainer.
            var mainContainer = services.Single(x => x.ServiceType == typeof(IUnityContainer)) // Config ensures this.
                .ImplementationInstance as UnityContainer;

            // Replaces MVC's default activator, so controllers are created by
            // UnityControllerActivator.
            services.AddTransient<IControllerActivator, UnityControllerActivator>();

            // The returned provider is built on mainContainer, so the framework and Unity
            // registrations resolve from one container.
            return services.BuildServiceProvider(mainContainer);
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }

            // Middleware runs in registration order, so this handler wraps every later stage,
            // including MVC.
            app.UseMiddleware<ExceptionHandlingMiddleware>();
            app.UseMiddleware<UserFinderMiddleware>();
            // Options.Create wraps the options so the middleware receives them as IOptions.
            app.UseMiddleware<DetailedRequestLoggingMiddleware>(Options.Create(new DetailedRequestLoggingOptions(DetailedRequestLoggingMethod.GetUserLoggerOrNullLogger)));

            app.UseWebSockets(); // Add web sockets capability; for updating client on status of jobs
            app.UseWebSocketService(); // Use web socket services

            // MVC is added last and handles requests that pass through every earlier stage.
            app.UseMvc();
            var authService = app.ApplicationServices.GetService<IServiceAdministrator>();
            // GetResult blocks Configure until the task ends, and any exception it throws ends
            // startup.
            authService.AuthorizeRememberedUsers().GetAwaiter().GetResult(); // Needs to run at startup; rights status could've changed while app was down.
        }
    }
}
