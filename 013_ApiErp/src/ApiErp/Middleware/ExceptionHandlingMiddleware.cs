/*
 * Outermost OWIN stage: it logs every incoming request with its censored body, then runs the rest
 * of the pipeline inside a try block. Any exception that escapes later stages is mapped by type to
 * an ErrorResponse, logged, and written back as JSON with that entry's status code. This includes
 * ProfileFinderMidleware's token failures and Web API exceptions rethrown by
 * ExceptionPassthroughHandler. The request body is buffered in memory and swapped in, so later
 * stages can still read it from the start.
 */
using Helpers;
using Helpers.Logging;
using Microsoft.Owin;
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ApiErp.Middleware
{
    public class ExceptionHandlingMiddleware : OwinMiddleware
    {
        public ExceptionHandlingMiddleware(OwinMiddleware next)
            : base(next)
        {
        }

        /// <summary>
        /// LogReceivedRequest catches its own failures, so this catch only sees exceptions from
        /// later stages.
        /// </summary>
        public override async Task Invoke(IOwinContext context)
        {
            try
            {
                await LogReceivedRequest(context);
                await Next.Invoke(context);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(context, ex);
            }
        }

        private Task HandleExceptionAsync(IOwinContext context, Exception exception)
        {
            // Matching is by runtime type and the first matching arm wins, so derived types also
            // map here. Example: TokenNotFoundException gives TokenNotFound, a 401, while an
            // unlisted type such as NullReferenceException gives InternalServerError, a 500.
            var errorResponse = exception switch
            {
                Dalnerix.SSO.Client.Exceptions.SSO.InvalidCredentialsException => ErrorResponseHelper.InvalidCredentials,
                Communication.Exceptions.AccountExpiredException => ErrorResponseHelper.AccountExpired,
                Communication.Exceptions.AccountSuspendedException => ErrorResponseHelper.AccountSuspended,
                Communication.Exceptions.AccountNotFoundException => ErrorResponseHelper.NoServiceFound,
                CoreStructure.TaskScheduler.Exceptions.DbOrFileScheduleNotFoundException => ErrorResponseHelper.ScheduleNotFound,
                Communication.Exceptions.UserSubscriptionBlockedException => ErrorResponseHelper.SelectedAccountBlocked,
                Dalnerix.SSO.Client.Exceptions.SSO.AccountTemporaryBlockedException => ErrorResponseHelper.SSOAccountLocked,
                CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions.ClientVersionInvalidException => ErrorResponseHelper.ClientVersionNotSupported,
                ApiErp.Exceptions.TokenNotFoundException => ErrorResponseHelper.TokenNotFound,
                CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions.RemoteApiAccessForbiddenException => ErrorResponseHelper.RemoteApiAccessForbidden,
                CoreStructure.Communication.FeatureRestrictedException => ErrorResponseHelper.SQLServerBackupDisabled,
                _ => ErrorResponseHelper.InternalServerError
            };

            IbardLogManager.ApplicationWideLogger.Error(exception);

            // This uses Json.NET's default settings, not the Web API camel-case formatter, so the
            // body carries Code and Message as named; HttpStatusCode is left out by its
            // JsonIgnore.
            string result = JsonConvert.SerializeObject(errorResponse);
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = (int)errorResponse.HttpStatusCode;
            return context.Response.WriteAsync(result);
        }

        private async Task<string> ReadRequestBody(IOwinContext context)
        {
            // The copy, not the original stream, ends up as the request body, so reading it here
            // leaves the content available to later stages.
            var requestBodyStreamCopy = new MemoryStream();
            await context.Request.Body.CopyToAsync(requestBodyStreamCopy);
            requestBodyStreamCopy.Seek(0, SeekOrigin.Begin);

            // leaveOpen keeps the memory stream alive when the reader is disposed, and the second
            // rewind puts its position back at zero for the next reader.
            using (var reader = new StreamReader(requestBodyStreamCopy, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true, 1024, leaveOpen: true))
            {
                string body = await reader.ReadToEndAsync();

                requestBodyStreamCopy.Seek(0, SeekOrigin.Begin);
                context.Request.Body = requestBodyStreamCopy;

                return body;
            }
        }

        private ILogger GetLogger(IOwinContext context)
        {
            // ProfileFinderMidleware stores the facade under this key, but it runs later in the
            // pipeline. When the request is logged the facade is normally absent, so the
            // application-wide logger is used.
            var facade = context?.Get<AuthServices.UserFacadeInterfaces.IUserFacade>("serviceFacade");
            if (facade == null)
                return IbardLogManager.ApplicationWideLogger; //wrong sso password scenario, etc
            return facade.LoggedUserContext.GetLogger();
        }

        private async Task LogReceivedRequest(IOwinContext context)
        {
            try
            {
                string requestBodyString = await ReadRequestBody(context);
                requestBodyString = SensitiveDataCensor.CensorData(requestBodyString);
                GetLogger(context).Info("{message} {method} {path} {body}", "Received request", context.Request.Method, context.Request.Path.Value, requestBodyString);
            }
            catch (Exception ex)
            {
                // A logging failure is recorded and swallowed so the request still proceeds.
                GetLogger(context)?.Error("{message} {exception}", "Error logging incoming request", ex);
            }
        }
    }
}
