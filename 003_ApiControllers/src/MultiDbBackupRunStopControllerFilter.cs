/*
 * Maps two service exceptions to responses. Running an inactive task gives 400 with an empty first
 * field and taskInactive, and a missing element gives 404 notFound with no detail. Anything else
 * returns null, which the base filter answers with a 500.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using Microsoft.AspNetCore.Mvc.Filters;
using MSSqlServerBackup.Workflow.Services.Impl;


#pragma warning disable 1591

namespace ApiControllers
{
    internal class MultiDbBackupRunStopControllerFilter: SqlServerInformation.AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            var exception = context.Exception;

            switch (exception)
            {
                case CannotRunInactiveTaskException _:
                    return new ErrorResponseInformation(400, new SqlServerInformation.SpecificErrorResponse("", "taskInactive"));
                case ElementNotFoundException _:
                    return new ErrorResponseInformation(404, new SqlServerInformation.SpecificErrorResponse("notFound", null));
            }

            return null;
        }
    }
}
