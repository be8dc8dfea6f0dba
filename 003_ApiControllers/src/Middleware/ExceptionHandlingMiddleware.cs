/*
 * Wraps the rest of the pipeline and turns any exception that escapes it into a JSON error reply.
 * Invoke awaits the next delegate inside a try; HandleException maps the exception type to a
 * ResponseHelper response, logs it, and writes the status code and the serialized error. Logging
 * uses the request user's logger when UserFinderMiddleware stored a user facade, and the
 * application-wide logger otherwise.
 */
using System;
using System.Threading.Tasks;
using ApiControllers.Responses;
using AuthServices.Exceptions;
using Microsoft.AspNetCore.Http;
using Helpers.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NLog;
using HighLevel.Managers.Exceptions;

namespace ApiControllers.Middleware
{
    public class ExceptionHandlingMiddleware
    {
        private readonly RequestDelegate _next;
        /// <summary>
        /// Shared across all requests; property names are camelCased and null members omitted.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public ExceptionHandlingMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            try
            {
                await _next(httpContext);
            }
            catch (Exception e)
            {
                await HandleException(httpContext, e);
            }
        }

        private async Task HandleException(HttpContext httpContext, Exception exception)
        {
            ApiExceptionResponse errorResponse;
            // The first matching case wins. AltVerificationFailed and UnauthorizedAccess share one
            // response, and the bad-request, not-found and conflict cases copy exception.Message
            // into the reply, while any other type gets the generic internal-server-error body.
            switch (exception)
            {
                case AuthorizationPendingException _:
                    errorResponse = ResponseHelper.AuthorizationPending;
                    break;
                case AltVerificationFailedException _:
                case UnauthorizedAccessException _:
                    errorResponse = ResponseHelper.UnauthorizedAccessException;
                    break;
                case BadRequestException _:
                    errorResponse = ResponseHelper.BadRequest(exception.Message);
                    break;
                case NotFoundException _:
                    errorResponse = ResponseHelper.NotFound(exception.Message);
                    break;
                case ConflictException _:
                    errorResponse = ResponseHelper.ConflictRequest(exception.Message);
                    break;
                default:
                    errorResponse = ResponseHelper.InternalServerError;
                    break;
            }

            // The exception is logged before anything is written, so it is recorded even if
            // writing the reply fails.
            GetLogger(httpContext)
                .Error(exception, "{message}", "Exception caught during request processing");
            // Assumes the response has not started yet, since ASP.NET Core rejects header and
            // status changes once it has.
            httpContext.Response.ContentType = "application/json";
            httpContext.Response.StatusCode = (int)errorResponse.StatusCode;
            await httpContext.Response.WriteAsync(JsonConvert.SerializeObject(errorResponse.Error, _jsonSerializerSettings));
        }

        /// <summary>
        /// Uses the logger of the user facade stored under USER_FACADE_CONTEXT_KEY. A missing
        /// entry, an entry of another type, or an exception from the facade's logger all lead to
        /// the application-wide logger.
        /// </summary>
        private NLog.ILogger GetLogger(HttpContext context)
        {
            if(context.Items.TryGetValue(UserFinderMiddleware.USER_FACADE_CONTEXT_KEY, out var currentUser) &&
                currentUser is AuthServices.UserFacadeInterfaces.IUserFacade userFacade)
            {
                try
                {
                    return userFacade.LoggedUserContext.GetLogger();
                }
                catch { }
            }
            return global::Helpers.Logging.IbardLogManager.ApplicationWideLogger;
        }
    }
}
