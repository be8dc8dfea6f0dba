using ApiErp.Middleware;
using AuthServices.Services.Interfaces;
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dependencies;
using System.Web.Http.Dispatcher;
using System.Web.Http.ExceptionHandling;
using Newtonsoft.Json.Serialization;
using Owin;
using Unity;

namespace ApiErp
{
    /// <summary>
    /// Builds the OWIN pipeline: exception middleware first, then token check, then Web API.
    /// </summary>
    public class Startup
    {
        readonly IServiceAdministrator _serviceAdministrator;

        public Startup(IServiceAdministrator serviceAdministrator)
        {
            _serviceAdministrator = serviceAdministrator;
        }

        IDependencyResolver ConfigureDependencyResolver()
        {
            var container = new UnityContainer();

            container.RegisterInstance(_serviceAdministrator);

            return new SimpleDependencyResolver(container);
        }

        public void Configuration(IAppBuilder appBuilder)
        {
            var config = new HttpConfiguration();
            // Controllers are looked for in this API's namespace only: Web API's own scan tests every
            // loaded type, and one whose fields the runtime cannot load (as Mono with TaskScheduler's
            // event types) stops it for every route.
            config.Services.Replace(typeof(IHttpControllerTypeResolver), new DefaultHttpControllerTypeResolver(type =>
                type.IsClass && !type.IsAbstract && type.Namespace == typeof(Controllers.ControllerBase).Namespace && typeof(IHttpController).IsAssignableFrom(type)));
            config.MapHttpAttributeRoutes();
            // JSON property names are camelCase.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            config.Formatters.JsonFormatter.UseDataContractJsonSerializer = false;

            // adds 'text/html' media type
            config.Formatters.JsonFormatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/html"));

            // throws original exception for too-catch block
            config.Services.Replace(typeof(IExceptionHandler), new ExceptionPassthroughHandler());

            //registers DI
            config.DependencyResolver = ConfigureDependencyResolver();

            // Cast works only under the HttpListener host; other OWIN hosts would lack this key.
            var listener = (System.Net.HttpListener)appBuilder.Properties["System.Net.HttpListener"];
            // Anonymous stays enabled so token routes work; Negotiate and Ntlm support Windows
            // sign-in.
            listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous | AuthenticationSchemes.Negotiate | AuthenticationSchemes.Ntlm;

            // exception handling middleware
            appBuilder.Use(typeof(ExceptionHandlingMiddleware));


            // profile finder middleware
            appBuilder.Use(typeof(ProfileFinderMidleware), _serviceAdministrator);

            appBuilder.UseWebApi(config);
        }
    }
}
