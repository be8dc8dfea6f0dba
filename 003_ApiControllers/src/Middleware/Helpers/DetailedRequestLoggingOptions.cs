/*
 * Carries the function DetailedRequestLoggingMiddleware calls for each request to choose a logger;
 * the parameterless constructor leaves it null, so it must be assigned before use.
 */
using System;
using Microsoft.AspNetCore.Http;
using NLog;

namespace ApiControllers.Middleware.Helpers
{
    public class DetailedRequestLoggingOptions
    {
        public Func<HttpContext, ILogger> loggerFunc;
        public DetailedRequestLoggingOptions(Func<HttpContext, ILogger> loggerFunc)
        {
            this.loggerFunc = loggerFunc;
        }
        public DetailedRequestLoggingOptions()
        {
        }
    }
}
