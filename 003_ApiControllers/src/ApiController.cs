/*
 * Gives derived controllers the per-request user facade stored under a fixed HttpContext.Items
 * key, throwing UnauthorizedAccessException when no facade is stored.
 */
using System;
using AuthServices.UserFacadeInterfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    public abstract class ApiController : ControllerBase
    {
        internal const string UserFacadeContextKey = "userFacade";
        
        protected IUserFacade GetUserFacade(HttpContext context)
        {
            if (!(context.Items[UserFacadeContextKey] is IUserFacade userFacade))
                throw new UnauthorizedAccessException();

            return userFacade;
        }
    }
}
