using System;
using System.Net;
using Helpers.Logging;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using NLog;


#pragma warning disable 1591

namespace ApiControllers.SqlServerInformation
{
    /// <summary>
    /// Intercepts and processes exceptions
    /// <code>
    /// if e is CoolException
    ///     return ErrorResponseInformation.CoolExceptionError <br/>
    /// if e is UnknownSoRareException
    ///     return new ErrorResponseInformation(418, new SpecificErrorResponse("tea", "invalidTeaType"))
    /// return null // then this processor will return 500 internal server error
    /// </code>
    /// </summary>
    public class AgentExceptionFilterBase: ExceptionFilterAttribute
    {

        /// <summary>
        /// Every exception ends in a JSON body and a status code, and the original exception is
        /// always logged, even if the subclass mapping throws.
        /// </summary>
        public override void OnException(ExceptionContext context)
        {
            
            ErrorResponseInformation result = null;
            try
            {
                // The base is called first; the Result and status set below replace anything it
                // might set.
                base.OnException(context);

                result = ProcessException(context);

                // A null result means the subclass does not recognise the exception, which becomes
                // a 500.
                if (result == null)
                {
                    result = new ErrorResponseInformation((int) HttpStatusCode.InternalServerError, SpecificErrorResponse.InternalError);
                }

                // A result with a status but no content keeps its status code and gets the
                // internal-error body, so the response never has an empty body.
                if (result.Content == null)
                    result = new ErrorResponseInformation(result.StatusCode, SpecificErrorResponse.InternalError);
            }
            catch (Exception ex) //user code fails=>return error 500 && log error
            {
                // The mapping itself failed, so a 500 is sent and the mapping error is logged
                // apart from the request exception.
                result = new ErrorResponseInformation((int) HttpStatusCode.InternalServerError, SpecificErrorResponse.InternalError);
                LogException("Application error", context, ex);
            }
            finally //whatever happens=> return result
            {
                try
                {
                    context.Result = new JsonResult(result.Content);
                    context.HttpContext.Response.StatusCode = result.StatusCode;
                }
                finally
                {
                    // The inner finally makes sure the request exception is logged even if setting
                    // the result throws.
                    LogException("Exception during request processing", context);
                }
            }
        }

        protected class ErrorResponseInformation
        {
            /// <summary>
            /// Данные ошибки, если она есть
            /// </summary>
            public readonly ErrorResponseBase Content;
            /// <summary>
            /// Код HTTP для выполнения
            /// </summary>
            public readonly int StatusCode;
                
            /// <param name="statusCode">Код возврата</param>
            /// <param name="content">Type of error</param>

            public ErrorResponseInformation(int statusCode, ErrorResponseBase content)
            {
                StatusCode = statusCode;
                Content = content;
            }
        }


        private void LogException(string messageText, ExceptionContext context, Exception ex=null)
        {
            try
            {
                // With no ex given, the exception from the context is logged.
                context.HttpContext.GetLogger().Error(ex ?? context.Exception, "{message} {exception}", messageText, (ex ?? context.Exception));

            }
            catch
            {
                // If the request logger cannot be used, the application-wide logger is used, so
                // the entry is still written.
                IbardLogManager.ApplicationWideLogger.Error(ex ?? context.Exception, "{message} {exception}", messageText, (ex ?? context.Exception));
            }
        }

        /// <summary>
        /// By default every exception is a 500; subclasses override this to return specific codes,
        /// or null.
        /// </summary>
        protected virtual ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            return new ErrorResponseInformation((int)HttpStatusCode.InternalServerError, SpecificErrorResponse.InternalError);
        }

    }
}
