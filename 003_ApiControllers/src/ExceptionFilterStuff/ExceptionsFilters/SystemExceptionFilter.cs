/*
 * Maps file-system access failures to a 403 Forbidden response and returns null for every other
 * exception.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using System;

namespace ApiControllers.ExceptionFilterStuff.ExceptionsFilters
{
    
    public class SystemExceptionFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                case UnauthorizedAccessException _:
                // IOException also matches its subclasses, such as FileNotFoundException and
                // DirectoryNotFoundException, so those become 403 as well.
                case System.IO.IOException _:
                    return new ErrorResponseInformation(403, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.Forbidden));
            }

            return null;
        }
    }
}
