/*
 * Error payload paired with the HTTP status it is sent with.
 */
using System.Net;

namespace ApiControllers.Responses
{
    public class ApiExceptionResponse
    {
        public ErrorType Error { get; set; }
        public HttpStatusCode StatusCode { get; set; }
    }
}
