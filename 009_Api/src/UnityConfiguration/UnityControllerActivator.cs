using AuthServices.UserFacadeInterfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using NLog;
using System.Linq;
using Unity;

namespace Api.UnityConfiguration
{
    public class UnityControllerActivator : IControllerActivator
    {
        public IHttpContextAccessor _httpContextAccessor { get; }
        public ILogger _logger { get; }
        public IUnityContainer _mainContainer { get; }

        public UnityControllerActivator(IHttpContextAccessor httpContextAccessor, ILogger logger, IUnityContainer mainContainer)
        {
            _httpContextAccessor = httpContextAccessor;
            _logger = logger;
            _mainContainer = mainContainer;
        }

        public object Create(ControllerContext context)
        {
            // Reads the facade that earlier middleware is expected to store in the request items;
            // a missing or different-typed entry gives null.
            var userFacade = _httpContextAccessor.HttpContext.Items["userFacade"] as IUserFacade;
            var container = userFacade?.Container;

            if (container == null) // No user logged in- should never happen, since the user is authorized from the cookies earlier in the pipeline. Just in case.
            { // Use the main container... Controller won't be able to do a lot, but still work for limited usage, such as login.                
                _logger.Debug("{message} {foundFacade}", "Using main container", userFacade == null);
                container = _mainContainer;
            }

            // Resolving from the user's container gives the controller that user's own
            // dependencies.
            return container.Resolve(context.ActionDescriptor.ControllerTypeInfo.AsType());
        }

        /// <summary>
        /// Controllers are not disposed here; their lifetime is left to the container.
        /// </summary>
        public void Release(ControllerContext context, object controller)
        {
            // No-op
        }
    }
}
