/*
 * Logs the method, path, censored body and query keys of each request, then passes the request on.
 * Invoke gets a logger from the configured loggerFunc, and Log buffers the body, reads it and
 * rewinds it so that later stages can read it again. Any failure while logging becomes a warning
 * on the application-wide logger, and the request still goes to the next delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ApiControllers.Middleware.Helpers;
using HighLevel.Managers.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using NLog;
using SensitiveDataCensor = Helpers.SensitiveDataCensor;

namespace ApiControllers.Middleware
{
    public class DetailedRequestLoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly DetailedRequestLoggingOptions _detailedRequestLoggingOptions;

        public DetailedRequestLoggingMiddleware(RequestDelegate next, IOptions<DetailedRequestLoggingOptions> options)
        {
            _next = next;
            // The options are read once, when the middleware is built; if loggerFunc is null, the
            // call in Invoke throws and ends in the catch.
            _detailedRequestLoggingOptions = options.Value;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            ILogger logger;
            try
            {
                logger = _detailedRequestLoggingOptions.loggerFunc(httpContext);
                Log(httpContext, logger);

            }
            catch (Exception ex)
            {
                logger = global::Helpers.Logging.IbardLogManager.ApplicationWideLogger;
                logger.Warn("{message} {exception}", "An error occurred during the request logging", ex);
            }
            // Outside the try, so a logging failure never stops the request; exceptions from later
            // stages propagate from here.
            await _next(httpContext);
        }

        private void Log(HttpContext httpContext, ILogger logger)
        {
            // Buffering lets the body be read here and rewound; the reader is created with
            // leaveOpen true so disposing it leaves the body stream open.
            httpContext.Request.EnableBuffering();
            using (StreamReader reader = new StreamReader(httpContext.Request.Body, Encoding.UTF8, false, 1024, true))
            {
                var rawRequestBody = string.Empty;
                try
                {
                    // For restore requests under sql-server-backup tasks the body is still read to
                    // the end but discarded, so it is logged as an empty string.
                    if (httpContext.Request.Path.Value.EndsWith("/restore") && httpContext.Request.Path.Value.StartsWith(@"/api/backup/database-backup/sql-server-backup/tasks/"))
                    {
                        reader.ReadToEnd();
                    }
                    else
                    {
                        rawRequestBody = reader.ReadToEnd();
                    }
                }catch (Exception ex)
                {
                    // A read failure keeps rawRequestBody empty; the method, path and query are
                    // still logged.
                    logger.Warn(ex, "{message}", "Error reading request body");
                }
                logger.Info("\"Method\": {method} ,\"URL\": {url} ,\"Body\": {body} ,\"Query parameters\": {queryParameters}",
                        httpContext.Request?.Method,
                        httpContext.Request?.Path.Value,
                        SensitiveDataCensor.CensorData(rawRequestBody),
                        GetQueryParameters(httpContext.Request?.Query.Keys));
                // Without the rewind, later readers of the body would start at its end and see
                // nothing.
                httpContext.Request.Body.Position = 0;
            }
        }


        /// <summary>
        /// Only the keys are joined, never the values; keys "a" and "b" give "a | b | ".
        /// </summary>
        private static string GetQueryParameters(ICollection<string> queryParams)
        {
            return queryParams.Aggregate("", (current, param) => current + param + " | ");
        }
    }
}
