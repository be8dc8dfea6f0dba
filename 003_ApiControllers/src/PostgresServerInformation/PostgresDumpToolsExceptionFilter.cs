/*
 * Turns the exceptions that PostgreSQL dump-tool operations throw into HTTP status codes paired
 * with specific error payloads, and passes every other exception to the shared base filter. Any
 * controller carrying this attribute, such as the dump-tools controller, gets these mappings
 * whenever one of its actions throws.
 */
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.SqlServerInformation;
using CoreStructure.PostgreSQLBackup.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using SynchDb;
using System;

namespace ApiControllers.PostgresServerInformation
{
    public class PostgresDumpToolsExceptionFilter : AgentExceptionFilterBase
    {
        /// <summary>
        /// The switch arms are tested top to bottom and the first match wins, so a more derived
        /// exception type must come before its base type. For example, a
        /// PostgresDumpToolsInUseException yields 409 with the in-use payload, and a
        /// PostgresDumpToolsCopyException yields 500.
        /// </summary>
        protected override AgentExceptionFilterBase.ErrorResponseInformation ProcessException(
            ExceptionContext context)
        {
            var exception = context.Exception;

            // Only the task-not-found arm uses the exception's data, copying its ApiId into the
            // payload. Unlisted exception types fall through to base.ProcessException instead of
            // getting a default response here.
            return exception switch
            {
                MultiDbTaskNotFoundException ex
                    => new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status400BadRequest,
                        SpecificErrorResponse.MultiDbTaskNotFound(ex.ApiId)),
                PostgresLocalInstallNotFoundException
                    => new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status404NotFound,
                        SpecificErrorResponse.PostgresLocalInstallNotFound),
                PostgresCompatibleDumpToolsNotFoundException
                    => new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status409Conflict,
                        SpecificErrorResponse.PostgresNoCompatibleDumpToolsVersion),
                PostgresDumpToolsInUseException
                    => new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status409Conflict,
                        SpecificErrorResponse.PostgresDumpToolsInUse),
                PostgresDumpToolsCopyException
                    => new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status500InternalServerError,
                        SpecificErrorResponse.PostgresDumpToolsCopyFailed),
                _ => base.ProcessException(context)
            };
        }
    }
}
