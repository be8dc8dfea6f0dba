/*
 * Turns exceptions from running and stopping multi-database backup tasks into HTTP error
 * responses. It picks a status code and a SpecificErrorResponse by matching the type of
 * context.Exception. Missing tasks or elements map to 404, conflicts to 400, and a SQLite failure
 * to 503. Unmatched exceptions yield null.
 */
using MSSqlServerBackup;
using SynchDb;
using MSSqlServerBackup.Workflow.Services.Impl;
using Microsoft.AspNetCore.Mvc.Filters;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using System.Data.SQLite;
using ApiControllers.SqlServerInformation;
using CoreStructure.HighLevel.BGSynchronizationManagement.Exceptions;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace ApiControllers.ExceptionFilterStuff.ExceptionsFilters
{
    class MultiDbBackupRunStopControllerFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                case MultiDbTaskNotFoundException taskNotFoundException:
                    // A missing task gives 404 here, whereas the read filter maps the same
                    // exception to 400. The task's ApiId still goes to the MultiDbTaskNotFound
                    // factory.
                    return new ErrorResponseInformation(404, SpecificErrorResponse.MultiDbTaskNotFound(taskNotFoundException.ApiId));

                case CannotRunInactiveTaskException _:
                    return new ErrorResponseInformation
                    (
                        400, new SpecificErrorResponse(ApiResponseTypes.OperationConflict, "taskInactive")
                    );

                // Both labels share one body, so a file backup task absent from the backend and a
                // missing element give the same 404 ItemNotFound with no subtype.
                case FileBackupTaskDoesNotExistInBackend _:
                case ElementNotFoundException _:
                    return new ErrorResponseInformation
                    (
                        404, new SpecificErrorResponse(ApiResponseTypes.ItemNotFound)
                    );

                case MultiDatabaseRunnerNotFoundException _:
                    return new ErrorResponseInformation
                    (
                        400, new SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.BackupTaskNotActive)
                    );

                // An already-registered runner receives the same
                // OperationConflict/BackupTaskNotActive response as a missing runner, so the
                // response alone does not distinguish the two.
                case MultiDatabaseTaskRunnerAlreadyRegisteredException _:
                    return new ErrorResponseInformation
                    (
                       400, new SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.BackupTaskNotActive)
                    );


                case MSSqlServerBackup.Exceptions.SMONotFoundException _:
                    return new ErrorResponseInformation(400, SpecificErrorResponse.SmoNotFound);

                // Failures of the SQLite store surface as 503 with the prebuilt SynchDatabaseError
                // response rather than as a 4xx status.
                case SQLiteException _:
                    return new ErrorResponseInformation(503, SpecificErrorResponse.SynchDatabaseError);
            }

            return null;
        }
    }
}
