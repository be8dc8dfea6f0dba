/*
 * Immutable holder for the status code, redirect address and body text of one HTTP exchange; all
 * three are set once in the constructor and only read afterwards.
 */
using System.Net;


namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// Encapsulates HTTP response.
    /// </summary>
    internal class HTTPResponse
    {
        public HTTPResponse(HttpStatusCode responseCode, string redirectUrl, string body)
        {
            this.ResponseCode = responseCode;
            this.RedirectUrl = redirectUrl;
            this.Body = body;
        }

        public HttpStatusCode ResponseCode { get; private set; }

        public string RedirectUrl { get; private set; }

        public string Body { get; private set; }
    }
}
