/*
 * Defines the nested error payload, in which ErrorType wraps ExceptionType, and the string codes
 * placed in its Type field. ResponseHelper assembles ready-made ApiExceptionResponse values from
 * these parts. Each helper property or method builds a new object on every access, so a caller can
 * change the result without affecting later callers.
 */
using System.Net;

namespace ApiControllers.Responses
{
    public class ErrorType
    {
        public ExceptionType Error { get; set; }
    }

    /// <summary>
    /// ResponseHelper sets only Type and, for some cases, Message; it never sets SpecificType.
    /// </summary>
    public class ExceptionType
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public string SpecificType { get; set; }
    }

    /// <summary>
    /// String codes written into ExceptionType.Type. AuthorizationPendingException is a const, so
    /// it can be used where a compile-time constant is required. The others are static properties,
    /// so they can't be used that way.
    /// </summary>
    public class Type
    {
        public static string InternalServerError => "internalServerError";
        public static string UnauthorizedAccess => "unauthorized";
        public static string BadRequest => "badRequest";
        public static string NotFound => "notFound";
        public static string ConflictRequest => "conflictRequest";
        public const  string AuthorizationPendingException = "authorizationPending";
    }

    public static class ResponseHelper
    {
        /// <summary>
        /// Authorization pending is reported as 503 Service Unavailable rather than 401, and it has
        /// no message.
        /// </summary>
        public static ApiExceptionResponse AuthorizationPending => new ApiExceptionResponse()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.AuthorizationPendingException
                }
            },
            StatusCode = HttpStatusCode.ServiceUnavailable
        };

        public static ApiExceptionResponse InternalServerError => new ()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.InternalServerError
                }
            },
            StatusCode = HttpStatusCode.InternalServerError
        };

        public static ApiExceptionResponse UnauthorizedAccessException => new ()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.UnauthorizedAccess
                }
            },
            StatusCode = HttpStatusCode.Unauthorized
        };

        /// <summary>
        /// Only BadRequest, NotFound and ConflictRequest take a caller-supplied message. The
        /// parameterless helpers leave Message null.
        /// </summary>
        public static ApiExceptionResponse BadRequest(string message) => new ()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.BadRequest,
                    Message = message
                }
            },
            StatusCode = HttpStatusCode.BadRequest
        };

        public static ApiExceptionResponse NotFound(string message) => new ()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.NotFound,
                    Message = message
                }
            },
            StatusCode = HttpStatusCode.NotFound
        };

        public static ApiExceptionResponse ConflictRequest(string message) => new ApiExceptionResponse()
        {
            Error = new ErrorType()
            {
                Error = new ExceptionType()
                {
                    Type = Type.ConflictRequest, Message = message
                }
            },
            StatusCode = HttpStatusCode.Conflict
        };
    }
}
