/*
 * Sends one HttpWebRequest built from an HTTPInvocationSignature and returns the reply as an
 * HTTPResponse, or, through RequestSSO, as a checked SSOResponse. RequestHTTP sets the method,
 * content type, optional client certificates and body, then reads the whole reply into memory.
 * HTTP error statuses that the framework throws as WebException are caught and returned as
 * ordinary responses, so RequestSSO sees every status. RequestSSO accepts only a success code with
 * an HTTP status below 400 and turns every other combination into an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Dalnerix.SSO.Client.Exceptions;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Common.Logging;

namespace Dalnerix.SSO.Client.Communication
{
    internal class HTTPConnector
    {
        private static readonly ILog _connectorLog = LogManager.GetLogger(typeof(HTTPConnector));

        /// <summary>
        /// Every transport failure leaves as an SSO exception. A TLS handshake failure becomes
        /// UnauthorizedOperationException, an HTTP error status is returned as a response with
        /// its status and body, and no response at all becomes ConnectionException.
        /// </summary>
        public static HTTPResponse RequestHTTP(HTTPInvocationSignature invocationSignature, X509Certificate2Collection certCollection = null)
        {
            _connectorLog.DebugFormat("REQ [Method = {0}, Address = {1}]", invocationSignature.Method, invocationSignature.GetInvocationAddress());
            var request = (HttpWebRequest) WebRequest.Create(invocationSignature.GetInvocationAddress());
            // No persistent connection is kept, so each call opens its own connection and nothing
            // carries over between calls.
            request.KeepAlive = false;
            _connectorLog.DebugFormat("REQ [KeepAlive = {0}]", request.KeepAlive);
            // Any method other than Method.Post is sent as GET.
            request.Method = invocationSignature.Method == Method.Post ? "POST" : "GET";
            // A null or empty content type falls back to UTF-8 form encoding, which also selects
            // the GetBody branch below.
            request.ContentType = !string.IsNullOrEmpty(invocationSignature.ContentType) ? invocationSignature.ContentType : "application/x-www-form-urlencoded;charset=utf-8";
            _connectorLog.DebugFormat("REQ [ContentType = {0}]", request.ContentType);
            byte[] byteArray;
            if (certCollection != null)
            {
                foreach (var cert in certCollection)
                {
                    _connectorLog.DebugFormat("REQ [ClientCert = {0}]", cert);
                }
                // These certificates are offered for TLS client authentication during the
                // handshake.
                request.ClientCertificates.AddRange(certCollection);
            }
            // Redirects are not followed, so a 3xx reply comes back here with its Location header,
            // which becomes the response's redirect URL.
            request.AllowAutoRedirect = false;
            _connectorLog.DebugFormat("REQ [AllowAutoRedirect = {0}]", request.AllowAutoRedirect);
            // Any content type containing "json" takes the JSON body from the signature and
            // encodes it as ASCII; every other type sends the raw bytes from GetBody.
            if (request.ContentType.Contains("json"))
            {
                var body = invocationSignature.GetJsonBody();
                byteArray = Encoding.ASCII.GetBytes(body);
            }
            else
            {
                byteArray = invocationSignature.GetBody();
            }

            request.ContentLength = byteArray.Length;
            try
            {
                // An empty body, as for a typical GET, skips opening the request stream.
                if (request.ContentLength > 0)
                {
                    using (var dataStream = request.GetRequestStream())
                    {
                        dataStream.Write(byteArray, 0, byteArray.Length);
                        request.GetRequestStream().Flush();
                    }
                }

                using (var response = (HttpWebResponse) request.GetResponse())
                {
                    HttpStatusCode responseCode = response.StatusCode;
                    var location = response.Headers["Location"];

                    _connectorLog.DebugFormat("RESP [ResponseCode = {0}]", response.StatusCode);
                    _connectorLog.DebugFormat("RESP [ResponseUrl = {0}]", location);

                    using (var memStream = new MemoryStream())
                    {
                        using (var respStream = response.GetResponseStream())
                        {
                            var buffer = new byte[1024];
                            int bytesRead;

                            // Stream.Read reports end of data with 0, not -1, so when Read returns
                            // 0 a single ReadByte decides the outcome: -1 stops the loop, a 0x00
                            // byte is dropped and reading resumes, and any other byte is appended,
                            // after which the zero-length Write adds nothing.
                            while ((bytesRead = respStream.Read(buffer, 0, buffer.Length)) != -1)
                            {
                                if (bytesRead == 0)
                                {
                                    int bt = respStream.ReadByte();
                                    if (bt == -1)
                                    {
                                        break;
                                    }
                                    if (bt == 0)
                                    {
                                        continue;
                                    }
                                    memStream.WriteByte((byte) bt);
                                }

                                memStream.Write(buffer, 0, bytesRead);
                            }

                        }
                        // The collected bytes are decoded as UTF-8 whatever charset the server
                        // declares.
                        string responseBody = Encoding.UTF8.GetString(memStream.ToArray());
                        _connectorLog.DebugFormat("RESP [ResponseBody Length = {0}]", responseBody.Length);
                        return new HTTPResponse(responseCode, location, responseBody);
                    }
                }
            }
            catch (WebException httpException)
            {
                _connectorLog.Error("HTTP Error while executing query", httpException);
                // This check runs first, so a TLS failure never reaches the response handling
                // below.
                if (httpException.Status == WebExceptionStatus.SecureChannelFailure)
                {
                    throw new UnauthorizedOperationException();
                }
                // Statuses of 400 and above arrive here because GetResponse throws them; the body
                // is read as UTF-8 and returned so RequestSSO can map the SSO code inside it.
                if (httpException.Response is HttpWebResponse)
                {
                    using (var errorResponse = (HttpWebResponse) httpException.Response)
                    using (var reader = new StreamReader(errorResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        return new HTTPResponse(errorResponse.StatusCode, errorResponse.Headers["Location"], reader.ReadToEnd());
                    }
                }
                if (httpException.Response != null)
                {
                    throw new SSOUnexpectedErrorException();
                }
                // The WebExceptionStatus, for example Timeout or NameResolutionFailure, travels
                // with the exception.
                throw new ConnectionException(httpException.Status);
            }
            catch (IOException ioe)
            {
                _connectorLog.Error("HTTP Error while executing query", ioe);
                throw new ConnectionException();
            }
            catch (Exception generalExc)
            {
                _connectorLog.Error("HTTP Error while executing query", generalExc);
                throw new SSOUnexpectedErrorException();
            }
        }

        /// <summary>
        /// Sends the request through RequestHTTP and parses the body into an SSOResponse; an empty
        /// body makes that constructor throw ArgumentException, which is not caught here.
        /// </summary>
        public static SSOResponse RequestSSO(HTTPInvocationSignature invocationSignature, X509Certificate2Collection cert = null)
        {
            var httpResponse = RequestHTTP(invocationSignature, cert);
            var response = new SSOResponse(httpResponse.ResponseCode, httpResponse.RedirectUrl, httpResponse.Body);

            // Both conditions must hold. A success code with HTTP 500 falls through every check
            // below and ends in SSOUnexpectedErrorException, while a success code with a 302 is
            // returned.
            if (response.Code == (int) StatusCode.StatusOk && (int) response.ResponseCode < 400)
            {
                return response;
            }

            if (response.Code == (int) StatusCode.StatusUnauthorized)
            {
                HandleUnauthorizedException(response);
            }

            if (response.Code == (int) StatusCode.StatusNoAuthorization)
            {
                throw new UnauthorizedOperationException();
            }

            // The HTTP 401 check sits between the code checks, so an HTTP 401 whose body carries
            // the temporary-block code raises UnauthorizedOperationException, not
            // AccountTemporaryBlockedException.
            if (response.ResponseCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedOperationException();
            }

            if (response.Code == (int) StatusCode.StatusAccountTemporarilyBlocked)
            {
                throw new AccountTemporaryBlockedException();
            }

            if (response.Code == (int) StatusCode.StatusInvalidLoginOrPassword)
            {
                throw new InvalidCredentialsException();
            }

            // An invalid rid and an invalid login or password both surface as the same
            // InvalidCredentialsException.
            if (response.Code == (int)StatusCode.StatusInvalidOrNoLongerValidRid)
            {
                throw new InvalidCredentialsException();
            }

            throw new SSOUnexpectedErrorException(
                $"Unknown SSO error, code = {response.Code}, message = {response.Message}, httpResponse = {response.ResponseCode}");
        }

        /// <summary>
        /// Always throws. It raises RidExpiredException only when the params hold tokenType exactly
        /// equal to "Rid" (ordinal and case-sensitive), and UnauthorizedOperationException
        /// otherwise.
        /// </summary>
        private static void HandleUnauthorizedException(SSOResponse response)
        {
            if (response.Parameters.ContainsKey("tokenType") && response.Parameters["tokenType"] == "Rid")
            {
                throw new RidExpiredException();
            }

            throw new UnauthorizedOperationException();
        }
    }
}
