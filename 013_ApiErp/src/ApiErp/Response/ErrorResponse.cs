/*
 * Error body sent by ExceptionHandlingMiddleware: Code and Message are fixed at construction,
 * while HttpStatusCode is settable, kept out of the JSON, and used only as the response status.
 */
using ApiErp.Exceptions;
using System.Net;
using Newtonsoft.Json;

namespace ApiErp.Response
{
    public class ErrorResponse
    {
        public ExceptionCode Code { get; }
        public string Message { get; }

        [JsonIgnore]
        public HttpStatusCode HttpStatusCode { get; set; }

        public ErrorResponse(ExceptionCode code, string message, HttpStatusCode httpStatusCode)
        {
            Code = code;
            Message = message;
            HttpStatusCode = httpStatusCode;
        }
    }
}
