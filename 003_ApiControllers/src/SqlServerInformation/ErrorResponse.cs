/*
 * Declares an empty abstract base for error bodies, plus a sealed response that wraps one type
 * string in a nested Error object and keeps a shared instance for server-information failures.
 */
#pragma warning disable 1591

namespace ApiControllers.SqlServerInformation
{
    public abstract class ErrorResponseBase
    {
    }

    public sealed class ErrorResponse : ErrorResponseBase
    {
        public static readonly ErrorResponse GettingServerInformationError = new ErrorResponse("internalServerError");

        public ErrorInfo Error { get; set; }

        public ErrorResponse(string type)
        {
            Error = new ErrorInfo { Type = type };
        }

        public class ErrorInfo
        {
            public string Type { get; set; }
        }
    }
}
