/*
 * Stores the user facade for each request in HttpContext.Items under USER_FACADE_CONTEXT_KEY,
 * where ExceptionHandlingMiddleware and the logging helpers look it up, so it has to run before
 * them. A loopback call to the schedules run path gets its user from a username in the body and
 * also stores the cleaned body under TASK_PARAMS_FROM_SCHEDULE. Authorize, ws and hc paths get no
 * facade, and every other request is resolved from its Authorization header through
 * IServiceAdministrator. The request is passed on in every case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Microsoft.AspNetCore.Http;
using Helpers.Logging;

namespace ApiControllers.Middleware
{
    public class UserFinderMiddleware
    {
        /// <summary>
        /// Key shared with the exception middleware and logging helpers that read the facade back.
        /// </summary>
        public const string USER_FACADE_CONTEXT_KEY = "userFacade";

        public const string TASK_PARAMS_FROM_SCHEDULE = "scheduleParams";

        private readonly RequestDelegate _next;
        private readonly IServiceAdministrator _serviceAdministrator;

        public UserFinderMiddleware(RequestDelegate next, IServiceAdministrator serviceAdministrator)
        {
            _next = next;
            _serviceAdministrator = serviceAdministrator;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            // StartsWithSegments matches whole segments, so "/api/backup/schedules/run/x" matches
            // and "/api/backup/schedules/runner" does not; a non-loopback call to this path takes
            // the token branch instead.
            if (httpContext.Request.Path.StartsWithSegments("/api/backup/schedules/run") && IsLocalRequest(httpContext))
            {
                CheckScheduleInvocation(httpContext);
            }
            else
            {
                // Requests on these paths get no entry in Items, so later lookups use their
                // fallbacks.
                if (!httpContext.Request.Path.StartsWithSegments("/api/authorize") && !httpContext.Request.Path.StartsWithSegments("/ws") && !httpContext.Request.Path.StartsWithSegments("/hc"))
                {
                    // A missing header leaves token empty, and its ToString gives an empty string;
                    // whatever the lookup returns is stored as it stands.
                    httpContext.Request.Headers.TryGetValue("Authorization", out var token);
                    var userFacade = FindUser(token.ToString());
                    httpContext.Items[USER_FACADE_CONTEXT_KEY] = userFacade;
                }
            }

            await _next(httpContext);
        }

        private static bool IsLocalRequest(HttpContext httpContext)
        {
            var remoteAddress = httpContext.Connection.RemoteIpAddress;
            // Kestrel on "*" answers IPv4 callers through a dual-mode socket as ::ffff:127.0.0.1.
            if (remoteAddress != null && remoteAddress.IsIPv4MappedToIPv6)
                remoteAddress = remoteAddress.MapToIPv4();
            // A connection without a remote address counts as not local.
            return remoteAddress != null && IPAddress.IsLoopback(remoteAddress);
        }

        private IUserFacade FindUser(string clientToken)
        {
            return _serviceAdministrator.GetUserFacadeForGivenToken(clientToken);
        }

        /// <summary>
        /// Reads the body with buffering and rewinds it for later readers; a read error is logged
        /// with the elapsed milliseconds and rethrown, which fails the request.
        /// </summary>
        private void CheckScheduleInvocation(HttpContext httpContext)
        {
            string requestBody;
            httpContext.Request.EnableBuffering();
            using (var reader = new StreamReader(httpContext.Request.Body, Encoding.UTF8, false, 1024, true))
            {
                var stopWatch = Stopwatch.StartNew();
                try
                {
                    requestBody = reader.ReadToEnd();
                }
                catch (Exception ex)
                {
                    IbardLogManager.ApplicationWideLogger?.Error("{message}{exception}",$"Error reading stream. Time(ms) elapsed: {stopWatch.ElapsedMilliseconds}", ex);
                    throw;
                }
                finally
                {
                    stopWatch.Stop();
                }
                httpContext.Request.Body.Position = 0;
            }
            // Example: body "-t=daily -u=svc" loses its quotes, splits into "-t=daily" and
            // "-u=svc", Single picks "-u=svc", and the text after the last '=' gives "svc". Single
            // throws unless exactly one token starts with "-u" in any case, and a value containing
            // spaces is cut at the first space.
            var requestBodyParams = requestBody.Replace("\"", string.Empty).Split(' ');
            var usernameParam = requestBodyParams.Single(x => x.ToLowerInvariant().StartsWith("-u"));
            var username = usernameParam.Split('=').Last();

            var userFacade = _serviceAdministrator.FindAlreadyLoggedUser(username);
            httpContext.Items[USER_FACADE_CONTEXT_KEY] = userFacade;
            // Stored with quotes removed but not split.
            httpContext.Items[TASK_PARAMS_FROM_SCHEDULE] = requestBody.Replace("\"", string.Empty);
        }
    }
}
