/*
 * Maps failures from changing multi-database backup tasks to HTTP error responses. These cover
 * running tasks, schedules, duplicates, backend calls, feature limits and local backup storage.
 * ProcessException matches context.Exception against a list of types and returns an
 * ErrorResponseInformation. That object holds a status code and a SpecificErrorResponse built from
 * an ApiResponseTypes member, an optional ApiResponseSubtypes value and, in some cases, an
 * anonymous detail object. Every mapped case uses status 400. Exceptions not listed here are
 * passed to the base class's ProcessException rather than yielding null.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using MSSqlServerBackup;
using MSSqlServerBackup.Exceptions.LocalBackup;
using MSSqlServerBackup.Workflow.Services.Impl;
using SynchDb;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using System;
using CoreStructure.Communication;
using CoreStructure.HighLevel.Exceptions;

namespace ApiControllers.ExceptionFilterStuff.ExceptionsFilters
{
    class MultiDbBackupCUDOperationsFilter : AgentExceptionFilterBase
    {
        /// <summary>
        /// Cases are tested top to bottom and the first type pattern that matches is taken. C#
        /// rejects a case already covered by an earlier one, so placing a base exception type above
        /// one of its listed subtypes will not compile.
        /// </summary>
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                // Deleting a task that is still executing is reported as OperationConflict with
                // subtype BackupTaskActive, the counterpart of the BackupTaskNotActive subtype
                // used by the other filters.
                case TryingToDeleteTaskInProgressException taskBeingExecutedException:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.BackupTaskActive)
                    );

                // Only the ScheduleApiId from the exception is forwarded, to the ScheduleNotFound
                // factory.
                case CoreStructure.TaskScheduler.Exceptions.DbOrFileScheduleNotFoundException dbOrFilescheduleNotFoundException:
                    return new ErrorResponseInformation
                    (
                        400, ApiControllers.SqlServerInformation.SpecificErrorResponse.ScheduleNotFound(dbOrFilescheduleNotFoundException.ScheduleApiId)
                    );

                case MultiDbTaskNotFoundException taskNotFoundException:
                    return new ErrorResponseInformation
                    (
                        400, ApiControllers.SqlServerInformation.SpecificErrorResponse.MultiDbTaskNotFound(taskNotFoundException.ApiId)
                    );

                // The detail object carries the database and server names taken from the exception
                // under the property names database and server. For example, database Sales on
                // server SQL01 gives { database = "Sales", server = "SQL01" } alongside the
                // DatabaseLocked subtype.
                case DatabaseAlreadyBackedUpException databaseAlreadyBackedUp:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse
                        (
                            ApiResponseTypes.ItemAlreadyExists,
                            ApiResponseSubtypes.DatabaseLocked,
                            new
                            {
                                database = databaseAlreadyBackedUp.DatabaseName,
                                server = databaseAlreadyBackedUp.ServerName
                            }
                        )
                    );

                //generic
                case BackendCommunicationException backendCom:
                    // The subtype is null here, and only the URI of the failed backend call is
                    // attached, under the property url.
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse
                        (
                            ApiResponseTypes.CloudCommunicationError,
                            null,
                            new
                            {
                                url = backendCom.Uri
                            }
                        )
                    );

                //generic
                case FeatureLimitReachedException featureLimit:
                    // Both feature cases bind a variable they never use; the exception type alone
                    // selects the response type, with no subtype or detail.
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.FeatureLimitReached)
                    );

                //generic
                case FeatureRestrictedException featureRestricted:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.FeatureRestricted)
                    );

                //local backup
                case LocalBackupAccessDeniedException _:
                    // The four local-backup cases differ only in the ApiResponseTypes member. None
                    // of them attaches a subtype or detail object.
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.LocalBackupAccessDenied)
                    );

                //local backup
                case LocalBackupDiskFullException _:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.LocalBackupDiskFull)
                    );

                //local backup
                case LocalBackupMoveException _:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.LocalBackupMoveError)
                    );

                //local backup
                case LocalBackupPathNotFoundException _:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.LocalBackupPathNotFound)
                    );

                // A duplicate task name is reported as a bare ItemAlreadyExists, unlike the
                // already-backed-up database case, which adds DatabaseLocked and the database and
                // server names.
                case TaskNameAlreadyExistsException _:
                    return new ErrorResponseInformation
                    (
                        400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.ItemAlreadyExists)
                    );
            }
            // Unmatched exceptions are delegated to the base class's ProcessException instead of
            // returning null as the sibling filters do, so its result decides the response.
            return base.ProcessException(context);
        }
    }
}
