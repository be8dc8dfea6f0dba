/*
 * Maps exceptions from backup-task deletion and cleanup to 400 error responses with specific error
 * types. Exceptions it does not recognise fall through to the base filter.
 */
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.SqlServerInformation;
using CoreStructure.Communication;
using HighLevel.CleanupServices;
using HighLevel.Managers.FilesBackupsServices;
using Microsoft.AspNetCore.Mvc.Filters;
using MSSqlServerBackup;
using SynchDb;
using ExceptionTypes = ApiControllers.ExceptionFilterStuff.ExceptionTypes;

namespace ApiControllers
{
    internal class BackupTaskDeletionFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                // Both "task in progress" and "backup running" exceptions produce the same
                // conflict response with the DeletingActiveBackupTask subtype.
                case TryingToDeleteTaskInProgressException _:
                case BackupCurrentlyRunningException _:
                    return new ErrorResponseInformation(400, new SpecificErrorResponse(ExceptionTypes.ApiResponseTypes.OperationConflict, ExceptionTypes.ApiResponseSubtypes.DeletingActiveBackupTask, null));
                case MultiDbTaskNotFoundException taskNotFoundException:
                    return new ErrorResponseInformation(400, SpecificErrorResponse.MultiDbTaskNotFound(taskNotFoundException.ApiId));
                case BackendCommunicationException e:
                    // The Uri of the failed backend call is sent back so the client can see which
                    // request failed.
                    return new ErrorResponseInformation(400, new SpecificErrorResponse(ExceptionTypes.ApiResponseTypes.CloudCommunicationError, null, new { e.Uri }));
                case TasksCleanupFailedException failedException:
                    return new ErrorResponseInformation(400,
                        new SpecificErrorResponse(ExceptionTypes.ApiResponseTypes.TasksCleanupFailed, null,
                            new
                            {
                                DbCleanupFailed = failedException.Report.HasFailuresIn(CleanupFailureScope.DatabaseTasks),
                                FileCleanupFailed = failedException.Report.HasFailuresIn(CleanupFailureScope.FileTasks)
                            }));
            }
            // Unmatched exceptions are left to AgentExceptionFilterBase's default handling.
            return base.ProcessException(context);
        }
    }
}
