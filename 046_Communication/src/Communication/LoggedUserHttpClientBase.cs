/*
 * Base for HTTP clients that act as the signed-in user. Requests are resolved against a base
 * address chosen by the subclass's AddressName, carry a session cookie, and go through a named
 * HttpClient from the factory. The session id and region are copied from the session maintainer at
 * construction and replaced on SessionChanged; the base addresses are rebuilt on AddressesChanged.
 * All four values share one lock. A 401 becomes UnauthorizedException, which
 * RequestWithReAuthorization in the base class catches to renew the session and retry. Other
 * failures become BackendCommunicationException.
 */
using Newtonsoft.Json;
using Communication.Communication;
using Communication.Exceptions;
using CoreStructure.Communication;
using CoreStructure.Serialization;
using Helpers;
using NLog;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Communication
{
    public abstract class LoggedUserHttpClientBase : CookieBasedAuthorizationClient
    {
        public static readonly int DEFAULT_HTTP_TIMEOUT = 240;

        public static readonly int LONG_TIMEOUT_HTTP_TIMEOUT = 1200;

        /// <summary>
        /// Default key for IHttpClientFactory.CreateClient. NotLoggedUserHttpClientBase uses the
        /// same string, so both resolve the same named client.
        /// </summary>
        public const string DEFAULT_HTTP_CLIENT_NAME = "LoggedUserHttpClientBase_DefaultHttpClientName";

        /// <summary>
        /// Used only by SendMultipart.
        /// </summary>
        public const string LONG_TIMEOUT_HTTP_CLIENT_NAME = "LongTimeoutClient";

        protected readonly ILogger _log;
        private readonly ILoggedServersAddressing _loggedServersAddressing;
        private readonly IHttpClientFactory _clientFactory;
        /// <summary>
        /// Guards the session id, region and both base addresses, which event handlers and request
        /// code both read and write.
        /// </summary>
        private readonly object _lock = new object();
        private string _sessionId;
        private Guid? _regionId;
        private Uri _baseAddr;
        private Uri _baseAddrApiV2;

        /// <summary>
        /// Read inside this base constructor, before the derived constructor body runs, so it must
        /// not depend on state set there.
        /// </summary>
        protected abstract AddressName AddressName { get; }

        protected string SessionId
        {
            get { lock (_lock) return _sessionId; }
            set { lock (_lock) _sessionId = value; }
        }

        protected Guid? RegionId
        {
            get { lock (_lock) return _regionId; }
            set { lock (_lock) _regionId = value; }
        }

        protected Uri BaseAddr
        {
            get { lock (_lock) return _baseAddr; }
            set { lock (_lock) _baseAddr = value; }
        }

        protected Uri BaseAddrApiV2
        {
            get { lock (_lock) return _baseAddrApiV2; }
            set { lock (_lock) _baseAddrApiV2 = value; }
        }

        /// <summary>
        /// Appended by BuildBaseAddr only when the configured address lacks a trailing slash.
        /// </summary>
        protected virtual string BaseAddressPath => "/api/v1/";

        protected LoggedUserHttpClientBase(
            ILogger logger,
            IUserSessionMaintainer sessionMaintainer,
            ILoggedServersAddressing loggedServersAddressing,
            IHttpClientFactory clientFactory)
            : base(sessionMaintainer, logger)
        {
            _log = logger;
            _loggedServersAddressing = loggedServersAddressing;
            _clientFactory = clientFactory;

            // Seeded here so that requests sent before the first SessionChanged still carry a
            // cookie.
            SessionId = _sessionMaintainer.LocalSessionId;
            RegionId = _sessionMaintainer.RegionId;

            _sessionMaintainer.SessionChanged += (_, args) =>
            {
                SessionId = args.SessionId;
                RegionId = args.RegionId;
            };

            var currentAddress = _loggedServersAddressing.GetCurrentAddress(AddressName);

            // With no address yet, BaseAddr stays null until AddressesChanged fires, and building
            // a request then throws ArgumentNullException from new Uri(null, path).
            if (!string.IsNullOrEmpty(currentAddress))
            {
                BaseAddr = BuildBaseAddr(currentAddress);
                BaseAddrApiV2 = BuildBaseAddr(currentAddress, true);
            }

            _loggedServersAddressing.AddressesChanged += (_, args) =>
            {
                // Changes for other address names are ignored.
                if (args.AddressName == AddressName)
                {
                    var addr = _loggedServersAddressing.GetCurrentAddress(AddressName);
                    BaseAddr = BuildBaseAddr(addr);
                    BaseAddrApiV2 = BuildBaseAddr(addr, true);
                }
            };
        }

        /// <summary>
        /// Virtual so a subclass can supply its own HttpClient.
        /// </summary>
        protected virtual HttpClient GetHttpClient(string clientName = DEFAULT_HTTP_CLIENT_NAME)
        {
            return _clientFactory.CreateClient(clientName);
        }

        private HttpContent CreateContent(object requestData, string requestUid)
        {
            var settings = new SerializationConfig().Settings;
            var requestBody = JsonConvert.SerializeObject(requestData, settings);

            _log.Trace("{message} {body} {requestUid}", "serialized body", requestBody, requestUid);
            return new StringContent(requestBody, Encoding.UTF8, "application/json");
        }

        private Uri BuildBaseAddr(string currentAddress, bool apiV2 = false)
        {
            if (apiV2 && currentAddress.Contains("/api/v1/"))
            {
                currentAddress = currentAddress.Replace("v1", "v2");
            }

            return currentAddress.EndsWith("/") ? new Uri(currentAddress) : new Uri(new Uri(currentAddress), BaseAddressPath);
        }

        private HttpRequestMessage BuildMessage(object data, HttpMethod httpMethod, string path, string requestUid, Uri baseAddress = null)
        {
            baseAddress = baseAddress ?? BaseAddr;
            var url = new Uri(baseAddress, path);
            var request = new HttpRequestMessage(httpMethod, url);

            if (data != null)
            {
                request.Content = CreateContent(data, requestUid);
            }

            request.Headers.TryAddWithoutValidation("Cookie", GetSessionCookieValue());

            return request;
        }

        protected string GetSessionCookieValue()
        {
            // A null RegionId interpolates as empty, so the value then reads "ib24session=abc;
            // ib-region=".
            return $"ib24session={SessionId}; ib-region={RegionId}";
        }

        protected Task<HttpResponseMessage> SendMessage(string path)
        {
            return SendMessage(HttpMethod.Get, path, null, CancellationToken.None);
        }

        protected Task<HttpResponseMessage> SendMessage(HttpMethod method, string path, object data = null, Uri baseAddress = null)
        {
            baseAddress = baseAddress ?? BaseAddr;

            return SendMessage(method, path, data, CancellationToken.None, baseAddress);
        }

        protected Task<HttpResponseMessage> SendMessage(HttpMethod method, string path, object data, CancellationToken cancellationToken, Uri baseAddress = null)
        {
            // ResponseContentRead makes SendAsync complete only after the whole body is buffered.
            return SendMessage(method, path, data, cancellationToken, HttpCompletionOption.ResponseContentRead, baseAddress);
        }

        protected async Task<HttpResponseMessage> SendMessage(HttpMethod method, string path, object data, CancellationToken cancellationToken, HttpCompletionOption options, Uri baseAddress = null)
        {
            // A fresh id per request ties together the trace, info and debug lines and any
            // BackendCommunicationException for that call.
            var requestUid = Guid.NewGuid().ToString("D");

            _log.Trace("{message} {baseAddress} {path} {method} {requestUid}", "Outcoming request - preparation", BaseAddr, path, method, requestUid);

            var request = BuildMessage(data, method, path, requestUid, baseAddress);

            var client = GetHttpClient();

            return await SendMessageInternal(cancellationToken, options, client, request, requestUid);
        }

        /// <summary>
        /// Always resolves against BaseAddr, and disposes the HttpClient when the call returns. The
        /// caller chooses the completion option.
        /// </summary>
        protected async Task<HttpResponseMessage> SendMessageNoStreamNeeded(HttpMethod method, string path, object data, CancellationToken cancellationToken, HttpCompletionOption completeStreamNeeded)
        {
            var requestUid = Guid.NewGuid().ToString("D");

            _log.Trace("{message} {baseAddress} {path} {method} {requestUid}", "Outcoming request - preparation", BaseAddr, path, method, requestUid);

            var request = BuildMessage(data, method, path, requestUid);

            using var client = GetHttpClient();

            return await SendMessageInternal(cancellationToken, completeStreamNeeded, client, request, requestUid);
        }

        /// <summary>
        /// Order of checks: log the response, map 401 to UnauthorizedException, then turn any other
        /// non-success status into BackendCommunicationException carrying the body. In the catch
        /// blocks, cancellation and UnauthorizedException pass through unchanged.
        /// BackendCommunicationException goes to the helper and is rethrown if the helper returns.
        /// Any other exception, such as a transport failure, is wrapped with its message.
        /// </summary>
        private async Task<HttpResponseMessage> SendMessageInternal(CancellationToken cancellationToken, HttpCompletionOption options, HttpClient client, HttpRequestMessage request, string requestUid)
        {
            try
            {
                var response = await client.SendAsync(request, options, cancellationToken);

                if (_log.IsDebugEnabled)
                {
                    // Only cookie names are logged. For example, "ib24session=abc; ib-region=x"
                    // becomes "ib24session; ib-region", which keeps session values out of the log.
                    bool hasCookies = request.Headers.TryGetValues("Cookie", out var cookies);
                    var cookiesToLog = hasCookies
                        ? cookies.SelectMany(c => c.Split(';')).Select(c => c.Split('=')[0].Trim()).JoinAsString("; ")
                        : string.Empty;

                    _log.Debug("{message} {uri} {cookie} {responseStatusCode} {requestUid}", "Outcoming request - response received", request.RequestUri, cookiesToLog, response.StatusCode, requestUid);
                }
                else
                {
                    try
                    {
                        // A successful events-tokens/create call is not logged at info level, but
                        // a failing one is. Any exception while building this log entry is
                        // swallowed, so logging cannot fail the request.
                        var skipInfoLog = request.RequestUri == null || request.RequestUri.ToString().Contains("events-tokens/create");
                        if (!skipInfoLog || !response.IsSuccessStatusCode)
                            _log.Info("{message} {uri} {responseStatusCode} {requestUid}", "Outcoming request - response received", request.RequestUri, response.StatusCode, requestUid);
                    }
                    catch (Exception)
                    {
                    }
                }
                
                // Checked before the generic non-success branch, so a 401 reaches the retry
                // wrapper as UnauthorizedException instead of BackendCommunicationException.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedException();
                }

                if (!response.IsSuccessStatusCode)
                {
                    var content = string.Empty;
                    try
                    {
                        // Reading the body can fail. In that case a fixed marker string is sent
                        // instead, so the exception below is still thrown.
                        content = await response.Content.ReadAsStringAsync();
                    }
                    catch (Exception ex)
                    {
                        _log.Warn(ex, "{message} {requestUid}", "Could not read response content", requestUid);
                        content = "COULD NOT READ CONTENT E2F9DD76-0EF2-4E19-973A-1474B47C7AF0";
                    }

                    throw new BackendCommunicationException(requestUid, request.RequestUri, request.Method, null, content, response.StatusCode);
                }

                return response;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (BackendCommunicationException bce)
            {
                BackendCommunicationExceptionHelper.ThrowBackendCommunicationException(bce);
                throw;
            }
            catch (Exception e)
            {
                throw new BackendCommunicationException(requestUid, request.RequestUri, request.Method, e, e.Message);
            }
        }

        /// <summary>
        /// Uses the long-timeout client. Methods other than POST and PUT raise ArgumentException,
        /// and a non-success status raises a plain Exception from ValidateResponse; the final catch
        /// wraps both into BackendCommunicationException. Here a 401 is not mapped to
        /// UnauthorizedException.
        /// </summary>
        protected async Task<HttpResponseMessage> SendMultipart(string path, HttpMethod httpMethod, MultipartFormDataContent form, CancellationToken cancellationToken)
        {
            var url = new Uri(BaseAddr, path);

            // The cookie goes on the request headers, since content headers do not accept it.
            var request = new HttpRequestMessage(httpMethod, url) { Content = form };
            request.Headers.TryAddWithoutValidation("Cookie", GetSessionCookieValue());

            try
            {
                using var client = GetHttpClient(LONG_TIMEOUT_HTTP_CLIENT_NAME);

                HttpResponseMessage response;
                if (httpMethod == HttpMethod.Post)
                {
                    response = await client.SendAsync(request, cancellationToken);
                }
                else if (httpMethod == HttpMethod.Put)
                {
                    response = await client.SendAsync(request, cancellationToken);
                }
                else
                {
                    throw new ArgumentException("This method implements only sending POST and PUT http messages", nameof(HttpMethod));
                }

                ValidateResponse(response, path);

                return response;
            }
            catch (BackendCommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new BackendCommunicationException(string.Empty, url, HttpMethod.Post, e);
            }
        }

        private void ValidateResponse(HttpResponseMessage response, string path)
        {
            if (response.IsSuccessStatusCode) return;

            // Logs the status and the relative path before throwing, since the thrown message
            // carries neither.
            _log.Warn("{message} {statusCode} {url}", "Error Request", response.StatusCode, path);
            throw new Exception("Error status code during getting file stream from Uploader");
        }
    }
}
