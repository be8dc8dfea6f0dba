/*
 * Two logger selectors that fit the Func<HttpContext, ILogger> shape of
 * DetailedRequestLoggingOptions.loggerFunc. Both return the logged user's logger when
 * UserFinderMiddleware stored an IUserFacade and its logger can be obtained, and differ only in
 * the fallback.
 */
using AuthServices.UserFacadeInterfaces;
using Microsoft.AspNetCore.Http;
using NLog;
using Helpers.Logging;

namespace ApiControllers.Middleware.Helpers
{
    public static class DetailedRequestLoggingMethod
    {
        public static ILogger GetUserLoggerOrNullLogger(HttpContext context)
        {
            if (context.Items.TryGetValue(UserFinderMiddleware.USER_FACADE_CONTEXT_KEY, out var currentUser) &&
            currentUser is IUserFacade userFacade)
            {
                try
                {
                    return userFacade.LoggedUserContext.GetLogger();
                }
                catch { }
            }
            // The null logger discards everything, so requests without a user leave no detailed
            // log entry.
            return LogManager.CreateNullLogger();
        }

        public static ILogger UserLoggerOrApplicationLogger(HttpContext context)
        {
            if (context.Items.TryGetValue(UserFinderMiddleware.USER_FACADE_CONTEXT_KEY, out var currentUser) &&
            currentUser is IUserFacade userFacade)
            {
                try
                {
                    return userFacade.LoggedUserContext.GetLogger();
                }
                catch { }
            }
            // Here requests without a user are logged on the application-wide logger instead.
            return IbardLogManager.ApplicationWideLogger;
        }
    }
}
