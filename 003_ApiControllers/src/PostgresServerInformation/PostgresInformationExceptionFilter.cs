/*
 * Maps every exception from the Postgres server-information endpoints to a connection error
 * response: rejected credentials become 401 and everything else becomes 503.
 */
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.SqlServerInformation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.Security.Authentication;

namespace ApiControllers.PostgresServerInformation
{
    public class PostgresInformationExceptionFilter : AgentExceptionFilterBase
    {
        protected override AgentExceptionFilterBase.ErrorResponseInformation ProcessException(
            ExceptionContext context)
        {
            var exception = context.Exception;
            // There is no fallback to the base filter, so any exception, including one unrelated
            // to connecting, is reported as a 503 connection error.
            switch (exception)
            {
                case InvalidCredentialException _:
                    return new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status401Unauthorized,
                                              SpecificErrorResponse.ConnectionErrorInvalidCredentials);
                default:
                    return new AgentExceptionFilterBase.ErrorResponseInformation(StatusCodes.Status503ServiceUnavailable,
                                              SpecificErrorResponse.ConnectionError);
            }
        }
    }
}
