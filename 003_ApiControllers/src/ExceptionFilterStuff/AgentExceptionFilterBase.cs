/*
 * Turns an exception thrown by an MVC action into a JSON error reply made of an HTTP status and a
 * body that carries a fresh error id. OnException asks the overridable ProcessException for the
 * status and body, puts in an internal-error body when it gets none, and uses 500 if the mapping
 * itself throws. The finally block then serializes the body, sets it as the action result with the
 * status code, and logs the exception with the error id. Subclasses override ProcessException for
 * their own exception types and call the base for validation errors and the 500 default.
 */
using ApiControllers.SqlServerInformation;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using CoreStructure.Serialization;
using Helpers.Logging;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using MSSqlServerBackup;
using MSSqlServerBackup.Exceptions;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace ApiControllers.ExceptionFilterStuff
{
    public class AgentExceptionFilterBase : ExceptionFilterAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            // Starts null; the try or the catch assigns it before the finally block reads it.
            ErrorResponseInformation errorResponseInformation = null;
            try
            {
                base.OnException(context);
                errorResponseInformation = ProcessException(context);

                if (errorResponseInformation == null)
                {
                    errorResponseInformation = new ErrorResponseInformation(500, SpecificErrorResponse.InternalError);
                }

                // A mapping may return a status with no body; the status is kept and an
                // internal-error body is added, e.g. 404 with null content becomes 404 with
                // internalError, so serialization and the error-id lookup have a body.
                if (errorResponseInformation.Content == null)
                {
                    errorResponseInformation = 
                        new ErrorResponseInformation(errorResponseInformation.StatusCode, SpecificErrorResponse.InternalError);
                }
            }
            catch (Exception ex)
            {
                errorResponseInformation = new ErrorResponseInformation(500, SpecificErrorResponse.InternalError);
                // The mapping failure goes in as ex, so this entry records it rather than the
                // action's exception; the finally block then writes a second entry for the
                // action's exception.
                LogException("Application error", context, errorResponseInformation, ex);
            }
            finally
            {
                try
                {
                    var settings = new SerializationConfig().Settings;
                    // Null members such as an absent SpecificType or Params are left out of the
                    // JSON.
                    settings.NullValueHandling = NullValueHandling.Ignore;
                    string responseBody = JsonConvert.SerializeObject(errorResponseInformation.Content, settings);

                    context.Result = new ContentResult
                    {
                        Content = responseBody,
                        ContentType = "application/json"
                    };

                    context.HttpContext.Response.StatusCode = errorResponseInformation.StatusCode;

                }
                finally
                {
                    // This sits in an inner finally so the exception is still logged if
                    // serialization or setting the result throws.
                    LogException("Exception during request processing", context, errorResponseInformation, null);
                }
            }
        }

        /// <summary>
        /// Logs with the error id read from the body, or with "unknown" plus a warning when it
        /// can't be read. If the request's logger fails, the application-wide logger is used
        /// instead, without the id; an explicit ex takes precedence over context.Exception.
        /// </summary>
        private void LogException(string messageText, ExceptionContext context, ErrorResponseInformation errorResponseInformation, Exception ex = null)
        {
            string errorId = "unknown";
            try
            {
                errorId = errorResponseInformation.Content.Error.Id;
            }

            catch
            {
                context.HttpContext.GetLogger().Warn("{message}", "cannot retrieve error id");
            }

            try
            {
                context.HttpContext.GetLogger().Error(ex ?? context.Exception, "{message} {exception} {errorId}", messageText, ex ?? context.Exception, errorId);
            }
            catch
            {
                IbardLogManager.ApplicationWideLogger.Error(ex ?? context.Exception, "{message} {exception}", messageText, ex ?? context.Exception);
            }
        }

        /// <summary>
        /// Default mapping: a ValidationException becomes 400 with its field errors, and anything
        /// else becomes 500 with an internal-error body.
        /// </summary>
        protected virtual ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                case CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling.ValidationException invalidValidation:
                    return new ErrorResponseInformation(400, SpecificErrorResponse.InvalidRequestData(invalidValidation._validationErrors));
            }
            return new ErrorResponseInformation(500, SpecificErrorResponse.InternalError);
        }

        /// <summary>
        /// Pairs the HTTP status with the body to serialize; both fields are fixed at construction.
        /// </summary>
        protected class ErrorResponseInformation
        {
            public readonly SpecificErrorResponse Content;
            public readonly int StatusCode;
   
            public ErrorResponseInformation(int statusCode, SpecificErrorResponse content)
            {
                StatusCode = statusCode;
                Content = content;
            }
        }
    }
}
