/*
 * Exception for a failed backend HTTP call. It keeps the request URI, method, optional status
 * code, response body and a request id, and reports all of them in Message.
 */
using System;
using System.Net;
using System.Net.Http;

namespace CoreStructure.Communication
{
    public class BackendCommunicationException : Exception
    {
        public readonly Uri Uri;
        public readonly HttpMethod Method;
        public readonly HttpStatusCode? StatusCode;
        public readonly string ReceivedContent;
        private readonly string _requestUid;

        /// <summary>
        /// The received content and status code default to null when not supplied.
        /// </summary>
        public BackendCommunicationException(string requestUid, Uri uri, HttpMethod method, Exception inner, string receivedContent = null, HttpStatusCode? code = default(HttpStatusCode?))
            : base("Bacend communication error", inner)
        {
            _requestUid = requestUid;
            Uri = uri;
            Method = method;
            StatusCode = code;
            ReceivedContent = receivedContent;
        }

        /// <summary>
        /// Overrides Message, so the text passed to the base constructor is not what Message
        /// returns; null members print as empty text.
        /// </summary>
        public override string Message =>
            $"Backend communication error: Uri: {Uri}, Method: {Method}, Status Code: {StatusCode}, Received content: {ReceivedContent}, Request UID: {_requestUid}";
    }
}
