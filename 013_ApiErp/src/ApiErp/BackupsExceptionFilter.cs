/*
 * Turns a known set of backup-related exceptions from Web API actions into error responses.
 * OnException matches the exception's type, picks a prebuilt ErrorResponse from
 * ErrorResponseHelper, and sends it with that object's own HTTP status code. Any other exception
 * is rethrown.
 */
using ApiErp.Response;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.TaskScheduler.Exceptions;
using Helpers;
using MSSqlServerBackup.Exceptions;
using RsyncCommunication;
using RsyncCommunication.Exceptions;
using System;
using System.Net.Http;
using System.Web.Http.Filters;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.Communication;
using ElementNotFoundException = CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions.ElementNotFoundException;

namespace ApiErp
{
    public class BackupsExceptionFilter : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            ErrorResponse errorResponse;
            switch (context.Exception)
            {
                case DbOrFileScheduleNotFoundException _:
                    errorResponse = ErrorResponseHelper.ScheduleNotFound;
                    break;
                case DatabaseBackupFileNotFoundException _:
                // Two exception types share the "backup not found" response. The using alias at
                // the top binds ElementNotFoundException to the LocalDBManagement type, so a
                // same-named type from another namespace falls through to default.
                case ElementNotFoundException _:
                    errorResponse = ErrorResponseHelper.DatabaseBackupNotFound;
                    break;
                case SqlInsufficientPermissionsException _:
                    errorResponse = ErrorResponseHelper.SqlInsufficientPermissions;
                    break;
                case FeatureLimitReachedException _:
                    errorResponse = ErrorResponseHelper.DatabaseBackupsNumberExceeded;
                    break;
                case ServerConectionFailedException _:
                    errorResponse = ErrorResponseHelper.ServerConnectionFailed;
                    break;
                case FeatureRestrictedException _:
                    errorResponse = ErrorResponseHelper.SQLServerBackupDisabled;
                    break;
                default:
                    // Unmatched exceptions leave this filter unhandled, and no response is set
                    // here.
                    throw context.Exception;
            }
            // CreateResponse writes errorResponse as the body, using the status code the error
            // object carries, so each case's status comes from ErrorResponseHelper and not from
            // this switch.
            context.Response = context.Request.CreateResponse(errorResponse.HttpStatusCode, errorResponse);
        }
    }
}
