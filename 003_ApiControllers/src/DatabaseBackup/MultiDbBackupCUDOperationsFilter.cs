/*
 * Turns a TryingToDeleteTaskInProgressException thrown by an action into a 400 response carrying
 * taskOperationError and taskInProgress; any other exception yields null, which the base filter
 * answers with a 500 internal error.
 */
using ApiControllers.SqlServerInformation;
using Microsoft.AspNetCore.Mvc.Filters;
using MSSqlServerBackup;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace ApiControllers.DatabaseBackup
{
    internal class MultiDbBackupCUDOperationsFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            var exception = context.Exception;

            if (exception is TryingToDeleteTaskInProgressException)
            {
                return new ErrorResponseInformation(400, new SpecificErrorResponse("taskOperationError", "taskInProgress"));
            }

            return null;
        }
    }
}
