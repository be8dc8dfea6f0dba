/*
 * Keeps a logged-in backend session for the desktop client. It refreshes SSO through the
 * connector, posts a login request built from the SSO tokens and machine details, and stores the
 * returned session id and region, which later requests send as a cookie. Authorize, GetUserHash
 * and the renewal path all share one single-slot semaphore, so only one logon runs at a time.
 * RenewLocalSession hands renewal to a ResourceUpdater built over this instance, and
 * UpdateResource performs the renewal. Each successful login raises SessionChanged, configures the
 * logged service addresses and replaces the logged user context.
 */
using Communication.Communication;
using Communication.Exceptions;
using Communication.Helper;
using Communication.SpringApi;
using Communication.SpringApi.Requests;
using Communication.SpringApi.Responses;
using Communication.SSO;
using CoreStructure.HighLevelLogic;
using GetSystemInformation;
using Helpers;
using Helpers.ExecutionSync;
using Microsoft.Extensions.Http;
using Newtonsoft.Json;
using NLog;
using Profiles.DTOs;
using Profiles.Interfaces;
using System;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Communication
{
    public class SessionMaintainer : IUserSessionMaintainer, IResource
    {
        private readonly HttpClient _httpClient;
        private readonly HttpClient _localHttpClient;
        private readonly IGlobalServersAddressing _globalServersAddressing;
        private readonly IBARDConnector _connector;
        /// <summary>
        /// Stays null until the first successful login; CheckAuthTokenCancellation and renewal
        /// dereference it, so Authorize must have succeeded before either is used.
        /// </summary>
        private ILoggedUserContext _loggedUserContext;
        private readonly ISystemInformation _systemInformationProvider;
        private readonly IPaths _pathService;
        private readonly ILogger _logger;
        private readonly ILoggedServersAddressing _loggedServersAddressing;
        public event EventHandler<SessionChangeEventArgs> SessionChanged;
        /// <summary>
        /// Count of one with a maximum of one makes this a mutex that is not reentrant; the private
        /// Authorize overload does not take it, so code that already holds it can call that
        /// overload without deadlocking.
        /// </summary>
        private readonly SemaphoreSlim _logonPendingLock = new SemaphoreSlim(1, 1);
        private readonly string _version;
        private readonly ResourceUpdater _resourceUpdater;
        public SessionMaintainer(IGlobalServersAddressing globalServerAddressing, IHttpClientFactory clientFactory,
            IBARDConnector connector, ISystemInformation systemInformationProvider,
            IPaths pathService,
            AppVersion appVersion, ILogger logger, ILoggedServersAddressing loggedServersAddressing)
        {
            _logger = logger;
            _loggedServersAddressing = loggedServersAddressing;
            _globalServersAddressing = globalServerAddressing;
            // Keeps the client's base address in step with later PublicApi address changes; see
            // AddressesChanged.
            _globalServersAddressing.AddressesChanged += AddressesChanged;
            _connector = connector;
            _systemInformationProvider = systemInformationProvider;
            _pathService = pathService;
            _resourceUpdater = new ResourceUpdater(this, _logger);
            // The base address comes from the global PublicApi address, so the relative
            // "auth/login" post resolves against it. ExpectContinue is off so request bodies go
            // out without waiting for a 100-Continue reply.
            _httpClient = clientFactory.CreateClient("LoggedUserHttpClientBase_DefaultHttpClientName");
            _httpClient.BaseAddress = new Uri(_globalServersAddressing.GetCurrentAddress(AddressName.PublicApi));
            _httpClient.DefaultRequestHeaders.ExpectContinue = false;
            _version = appVersion.Version;
        }

        private void AddressesChanged(object sender, AddressChangeEventArgs args)
        {
            // The trigger is a PublicApi change and the base address is rebuilt from PublicApi; the
            // two are compared as given and no other address kind moves the base.
            if (args.AddressName == AddressName.PublicApi)
            {
                _httpClient.BaseAddress = new Uri(_globalServersAddressing.GetCurrentAddress(AddressName.PublicApi));
                _logger.Info("{message} {addressType} {newAddress}", "Changing address", args?.AddressName, _httpClient.BaseAddress);
            }
        }

        public string EncryptAlt(string alt)
        {
            return _connector.EncryptAlt(alt);
        }

        public string LocalSessionId { get; private set; }
        public Guid? RegionId { get; private set; }

        private string CreateCookieString()
        {
            // Null values interpolate as empty text. Before any login this gives "ib24session=;
            // ib-region=", and with session "abc" and no region it gives "ib24session=abc;
            // ib-region=".
            return $"ib24session={LocalSessionId}; ib-region={RegionId}";
        }

        public async Task<LoginResult> Authorize(IAuthCredentials credentials)
        {
            try
            {
                // The lock is held across both the SSO refresh and the login, so a concurrent
                // renewal cannot slip in between them and use half-updated SSO state.
                await _logonPendingLock.WaitAsync();
                await _connector.RefreshSSO(credentials);
                var loginRequest = PrepareLoginRequest(credentials.AccountHash, credentials.AccountId);
                var loggedUserContext = await Authorize(loginRequest);
                // NextAuthCredentials is read after the login completes, so the result carries
                // whatever the connector holds after this SSO refresh.
                return new LoginResult(loggedUserContext, _connector.NextAuthCredentials);
            }
            finally { _logonPendingLock.Release(); }

        }

        private LoginRequest PrepareLoginRequest(string accountHash, long accountId)
        {
            var myInformation = _systemInformationProvider.GetInfo();

            var loginRequest = new LoginRequest()
            {
                Rid = _connector.SSOSession.Rid,
                Tgt = _connector.SSOSession.Tgt,
                DeviceName = myInformation.ComputerName(),
                AccountHash = accountHash,
                DeviceId = myInformation.DeviceId,
                System = myInformation.System,
                ClientVersion = _version
            };

            // An account id of zero counts as not given, and the request's AccountId keeps its
            // default.
            if (accountId != 0)
            {
                loginRequest.AccountId = accountId;
            }
            return loginRequest;
        }

        private LoginHistoryRequest PrepareLoginHistoryRequest()
        {
            var myInformation = _systemInformationProvider.GetInfo();

            return new LoginHistoryRequest()
            {
                ClientVersion = _version,
                System = myInformation.System,
                SystemName = myInformation.SystemName,
                SystemVersion = myInformation.SystemVersion
            };
        }

        public async Task RenewLocalSession()
        {
            // Fails fast with UnauthorizedException before the updater is involved if the user's
            // auth token was cancelled.
            CheckAuthTokenCancellation();
            await _resourceUpdater.UpdateResourceSynchronously();
        }

        /// <summary>
        /// Does not take the logon lock; every caller in this class either holds it already or runs
        /// under it.
        /// </summary>
        private async Task<ILoggedUserContext> Authorize(LoginRequest loginRequest)
        {
            if (_logger.IsTraceEnabled)
            {
                _logger.Trace("{message} {rid} {tgtPresent} {deviceId} {sessionIdBeforeCall} {regionId}",
                    "Sending auth/login request to backend", loginRequest?.Rid, !string.IsNullOrEmpty(loginRequest?.Tgt), loginRequest?.DeviceId,
                    LocalSessionId, RegionId);
            }
            else
            {
                _logger.Info("{message}", "Sending auth/login request to backend");
            }

            // Relative path, resolved against the PublicApi base address set in the constructor or
            // by AddressesChanged.
            var responseMessage = await _httpClient.PostAsJsonAsync("auth/login", loginRequest);
            var loginResponse = await ResponseValidator.ValidateResponse<LoginResponse>(responseMessage);
            // The session id and region are stored and SessionChanged is raised before the logged
            // addresses are configured and the context is rebuilt. Subscribers therefore see the
            // new session while those later steps are still pending.
            loginResponse.Validate();
            LocalSessionId = loginResponse.SessionId;
            RegionId = loginResponse.RegionId;
            SessionChanged?.Invoke(this, new SessionChangeEventArgs(LocalSessionId, RegionId));

            _logger.Trace("{message} {loginResponse}", "Received response from auth/login",
                JsonConvert.SerializeObject(loginResponse));
            _logger.Trace("{nextAuthLogin}", _connector.NextAuthCredentials?.Login);
            _loggedServersAddressing.ConfigureLoggedAddresses(loginResponse.ServiceAddresses);
            // Requires the connector's NextAuthCredentials to be set; a null value throws here,
            // after the session fields and event have already been updated. The account id and
            // hash come from the response, not from the request.
            _loggedUserContext = new LoggedUserContext(_pathService, _connector.SSOSession.UserHash, _connector.NextAuthCredentials.Login, loginResponse.AccountId, loginResponse.UserId, loginResponse.AccountHash);
            return _loggedUserContext;
        }

        public async Task LoginHistory()
        {
            var request = PrepareLoginHistoryRequest();

            // The path is joined by plain string concatenation, so the configured address has to
            // end with a separator for the result to be a valid URI.
            var uri = new Uri(_loggedServersAddressing.GetCurrentAddress(AddressName.PublicApi) + "login-history");
            var message = new HttpRequestMessage()
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"),
                RequestUri = uri,
            };
            // The session cookie is added without header validation; Logout and About add it
            // through the headers collection initializer instead.
            message.Headers.TryAddWithoutValidation("Cookie", CreateCookieString());
            var responseMessage = await _httpClient.SendAsync(message);
            await ResponseValidator.Validate(responseMessage);
        }

        public async Task<bool> VerifyAlt(string unencryptedAlt, string userHash)
        {
            var alt = EncryptAlt(unencryptedAlt);
            return await _connector.VerifyAlt(alt, userHash);
        }

        public async Task Logout()
        {
            var uri = new Uri(_loggedServersAddressing.GetCurrentAddress(AddressName.WWWApi) + "desktop-logout");
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Delete,
                RequestUri = uri,
                Headers =
                {
                    { "Cookie", CreateCookieString() }
                }
            };
            var response = await _httpClient.SendAsync(httpRequestMessage);
            await ResponseValidator.Validate(response);
        }

        public async Task<AboutResponse> About()
        {
            var uri = new Uri(_loggedServersAddressing.GetCurrentAddress(AddressName.WWWApi) + "about");
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = uri,
                Headers =
                {
                    { "Cookie", CreateCookieString() }
                }
            };
            var response = await _httpClient.SendAsync(httpRequestMessage);
            var aboutResponse = await ResponseValidator.Validate<AboutResponse>(response);
            // Only the Params part of the validated response is returned to the caller.
            return aboutResponse.Params;
        }

        public async Task UpdateResource()
        {
            await RenewLocalSessionInternal();
        }

        /// <summary>
        /// Runs no session work of its own; it only logs that renewal finished.
        /// </summary>
        public Task SetupAfterUpdate()
        {
            _logger.Info("{message}", "renewing session completed");
            return Task.CompletedTask;
        }

        private async Task RenewLocalSessionInternal()
        {
            // Tracks whether WaitAsync actually completed, so the finally block does not release a
            // slot this call never took, for example when the token check throws first.
            var lockTaken = false;
            try
            {
                CheckAuthTokenCancellation();
                _logger.Info("{message}", "renewing session started");
                await _logonPendingLock.WaitAsync();
                lockTaken = true;
                try
                {
                    // The current context's GroupHash and AccountId are sent, so renewal logs back
                    // into the same account the user had.
                    var loginRequest = PrepareLoginRequest(_loggedUserContext.GroupHash, _loggedUserContext.AccountId);
                    await Authorize(loginRequest);
                }
                catch (Exception ex) when (AccountExceptionChecker.IsAccountException(ex))
                {
                    throw; //just rethrow this exception to indicate, that login/password is wrong
                }
                catch (Exception ex)
                {
                    // Any other failure is treated as stale SSO state: SSO is refreshed without
                    // credentials and the login is retried once. If the retry throws, the outer
                    // catch logs it and rethrows.
                    _logger.Warn(ex, "{message}", "Error while renewing session - sso refresh");
                    await _connector.RefreshSSO();
                    var loginRequest = PrepareLoginRequest(_loggedUserContext.GroupHash, _loggedUserContext.AccountId);
                    await Authorize(loginRequest);
                }
            }
            catch (Exception ex)
            {
                // Every failure reaches this catch, including rethrown account exceptions, so each
                // is logged once more before it is rethrown to the caller.
                _logger.Error(ex, "{message}", "Error renewing session");
                throw;
            }
            finally
            {
                if (lockTaken)
                    _logonPendingLock.Release();
            }
        }

        private void CheckAuthTokenCancellation()
        {
            // A cancelled user auth token ends renewal with UnauthorizedException instead of
            // logging in again.
            if (!_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                return;

            _logger.Error("{message}", "Renew local session - User auth token is cancellation requested");
            throw new UnauthorizedException();
        }

        public async Task<string> GetUserHash(IAuthCredentials credentials)
        {
            try
            {
                await _logonPendingLock.WaitAsync();
                // The cast requires IPlainAuthCredentials; any other credential type throws
                // InvalidCastException, and the finally block still releases the lock.
                var result = await _connector.Authenticate((IPlainAuthCredentials)credentials);

                return result.SessionParameters.UserHash;
            }
            finally
            {
                _logonPendingLock.Release();
            }
        }
    }

    /// <summary>
    /// Pairs the freshly built user context with the credentials the connector offers for the next
    /// authorization.
    /// </summary>
    public class LoginResult
    {
        public LoginResult(ILoggedUserContext loggedUserContext, AuthCredentials nextAuthCredentials)
        {
            LoggedUserContext = loggedUserContext;
            Credentials = nextAuthCredentials;
        }

        public ILoggedUserContext LoggedUserContext { get; set; }
        public AuthCredentials Credentials { get; set; }
    }

    /// <summary>
    /// Carries the session id and region that Authorize has just stored, so subscribers can rebuild
    /// their own cookies.
    /// </summary>
    public class SessionChangeEventArgs : EventArgs
    {
        public Guid? RegionId { get; }
        public string SessionId { get; }

        public SessionChangeEventArgs(string session, Guid? regionId)
        {
            RegionId = regionId;
            SessionId = session;
        }
    }

}
