/*
 * Translates exceptions thrown while reading backup task data into HTTP error responses by
 * overriding ProcessException. A missing multi-database task yields 400 built from its ApiId, and
 * a missing runner or file backup monitor yields 400 OperationConflict with subtype
 * BackupTaskNotActive.
 */
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using Microsoft.AspNetCore.Mvc.Filters;
using SynchDb;
using MSSqlServerBackup.Workflow.Services.Impl;
using CoreStructure.MultiTaskTransferInformation.Exceptions;
using ApiControllers.SqlServerInformation;
using ApiControllers.ExceptionFilterStuff;

namespace ApiControllers.DatabaseBackup
{
    class BackupGetFilter: AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch(context.Exception)
            {
                case MultiDbTaskNotFoundException taskNotFoundException:
                    return new ErrorResponseInformation
                    (
                        400, SpecificErrorResponse.MultiDbTaskNotFound(taskNotFoundException.ApiId)
                    );
                // Both stacked labels share one body, so a missing runner and a missing file
                // backup monitor produce the same response.
                case MultiDatabaseRunnerNotFoundException _:
                case FileBackupMonitorNotFoundException _:
                    return new ErrorResponseInformation
                    (
                        400, new SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.BackupTaskNotActive)
                    );
            }
            // Any other exception yields null, so this filter supplies no response for it.
            return null;
        }
    }
}
