/*
 * Reads the user facade stored in HttpContext.Items under "userFacade". It gives null when that
 * entry is missing or is not an IUserFacade. GetLogger expects a facade to be there.
 */
using AuthServices.UserFacadeInterfaces;
using Microsoft.AspNetCore.Http;
using NLog;

namespace ApiControllers
{
  internal static class HttpContextUserFacadeExtensions
  {
    public static IUserFacade GetUserFacade(this HttpContext context)
    {
      if (context.Items["userFacade"] is IUserFacade userFacade)
        return userFacade;

      return null;
    }

    public static ILogger GetLogger(this HttpContext context)
    {
      var userFacade = context.GetUserFacade();

      return userFacade.LoggedUserContext.GetLogger();
    }
  }
}
