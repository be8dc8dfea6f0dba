/*
 * Catalogue of the API's error replies: each property pairs an ExceptionCode with a fixed English
 * message and the HTTP status to send. Every getter builds a new ErrorResponse on each read. A
 * caller that changes HttpStatusCode on its copy, which the type allows, therefore never affects
 * later reads. ExceptionHandlingMiddleware picks one of these by exception type, serializes it to
 * the body and uses its status as the response code. Entries outside that mapping are reached only
 * by callers that read them directly.
 */
using ApiErp.Response;
using ErrorResponse = ApiErp.Response.ErrorResponse;

namespace ApiErp
{
    public static class ErrorResponseHelper
    {
        /// <summary>
        /// In this catalogue, backup, schedule and SQL-server problems answer 400 Bad Request,
        /// while login, account, token and version problems answer 401 Unauthorized.
        /// </summary>
        public static ErrorResponse DatabaseBackupNotFound { get => new ErrorResponse(ExceptionCode.DatabaseBackupNotFound, "Database backup task not found", System.Net.HttpStatusCode.BadRequest); }
        public static ErrorResponse SqlInsufficientPermissions { get => new ErrorResponse(ExceptionCode.SqlInsufficientPermissions, "Insufficient permissions for sql user", System.Net.HttpStatusCode.BadRequest); }
        public static ErrorResponse ScheduleNotFound { get => new ErrorResponse(ExceptionCode.ScheduleNotFound, "Schedule not found", System.Net.HttpStatusCode.BadRequest); }
        public static ErrorResponse InvalidCredentials { get => new ErrorResponse(ExceptionCode.InvalidCredentials, "Invalid login data. Check your login and password", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse AccountExpired { get => new ErrorResponse(ExceptionCode.AccountExpired, "Your account has expired", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse AccountSuspended { get => new ErrorResponse(ExceptionCode.AccountSuspended, "Selected account has expired and has been suspended", System.Net.HttpStatusCode.Unauthorized); }
        /// <summary>
        /// Its code, ServiceFound, does not match the message; ExceptionHandlingMiddleware uses this
        /// entry for AccountNotFoundException.
        /// </summary>
        public static ErrorResponse NoServiceFound { get => new ErrorResponse(ExceptionCode.ServiceFound, "Account does not include service", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse MissingArsRegulations { get => new ErrorResponse(ExceptionCode.MissingArsRegulations, "Missing ARS regulation", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse SelectedAccountBlocked { get => new ErrorResponse(ExceptionCode.SelectedAccountBlocked, "Selected account has been blocked", System.Net.HttpStatusCode.Unauthorized); }
        /// <summary>
        /// The five minutes in this message is fixed text; nothing here reads the actual lock
        /// length from the exception that ExceptionHandlingMiddleware maps to it.
        /// </summary>
        public static ErrorResponse SSOAccountLocked { get => new ErrorResponse(ExceptionCode.SSOAccountLocked, "The account has been blocked for 5 minutes", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse ClientVersionNotSupported { get => new ErrorResponse(ExceptionCode.ClientVersionNotSupported, "Version of the application is no longer supported. Update it to the latest version.", System.Net.HttpStatusCode.Unauthorized); }
        public static ErrorResponse TokenNotFound { get => new ErrorResponse(ExceptionCode.TokenNotFound, "Token not found", System.Net.HttpStatusCode.Unauthorized); }
        /// <summary>
        /// This is the only 500 entry. ExceptionHandlingMiddleware falls back to it for any
        /// exception type it does not list, and its generic message keeps exception details out of
        /// the response body.
        /// </summary>
        public static ErrorResponse InternalServerError { get => new ErrorResponse(ExceptionCode.InternalServerError, "Internal server error", System.Net.HttpStatusCode.InternalServerError); }

        public static ErrorResponse SessionLimitExceeded { get => new ErrorResponse(ExceptionCode.SessionLimitExceeded, "The limit on the number of computers simultaneously logged in to an account has been exceeded.", System.Net.HttpStatusCode.Unauthorized); }

        public static ErrorResponse DatabaseBackupsNumberExceeded { get => new ErrorResponse(ExceptionCode.DatabaseBackupsNumberExceeded, "The maximum number of database backup copies has been reached.", System.Net.HttpStatusCode.BadRequest); }


        public static ErrorResponse ServerConnectionFailed { get => new ErrorResponse(ExceptionCode.ServerConnectionFailed, "Could not establish connection with the sql server", System.Net.HttpStatusCode.BadRequest); }
        
        /// <summary>
        /// The property name and the code name differ: the code sent is
        /// SQLServerBackupDisabledForAccount, and the middleware returns this entry for
        /// FeatureRestrictedException.
        /// </summary>
        public static ErrorResponse SQLServerBackupDisabled { get => new ErrorResponse(ExceptionCode.SQLServerBackupDisabledForAccount, "Sql server backup disabled for account", System.Net.HttpStatusCode.BadRequest); }
        
        public static ErrorResponse RemoteApiAccessForbidden { get => new ErrorResponse(ExceptionCode.RemoteApiAccessForbidden, "Remote api access forbidden", System.Net.HttpStatusCode.Unauthorized); }
    }
}
