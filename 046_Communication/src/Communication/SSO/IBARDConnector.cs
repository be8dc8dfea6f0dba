/*
 * Wraps an SSO client to sign a user in, either with login and password or with a stored token
 * called an alt, and keeps the resulting session and the credentials to use for the next refresh.
 * The constructor builds the client once server addresses are known, and rebuilds it whenever the
 * SSO addresses change. RefreshSSO picks the plain or token path from the runtime type of the
 * credentials; both paths store the returned alt in the profiles and set NextAuthCredentials, so a
 * later RefreshSSO() continues from that state. Every SSO call goes through one shared Polly retry
 * policy, and an expired request id triggers one fresh id and a single second attempt.
 */
using System;
using System.Threading.Tasks;
using Dalnerix.SSO.Client;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Communication.Communication;
using Communication.SpringApi;
using Helpers;
using Helpers.Logging;
using Polly;
using Polly.Retry;
using Profiles.DTOs;
using Profiles.Interfaces;
using NLog;

namespace Communication.SSO
{
    using SSO = Dalnerix.SSO.Client.Exceptions.SSO;

    public class IBARDConnector
    {
        /// <summary>
        /// Stays null until the addresses are available and PreapareSSOConnector has run; it is
        /// replaced, not mutated, when the addresses change.
        /// </summary>
        public ISSOClient SSOConnector { get; private set; }
        public ISSOSessionParameters SSOSession { get; set; }

        /// <summary>
        /// Always an AutoAuthCredentials after a successful refresh, so parameterless RefreshSSO()
        /// takes the token path from then on.
        /// </summary>
        public AuthCredentials NextAuthCredentials { get; set; }
        private readonly IGlobalServersAddressing _globalServersAddressing;
        private readonly IRidProvider _ridProvider;
        private readonly IIB24Profiles _profiles;
        private readonly ISystemInformation _systemInformationProvider;
        private readonly ILogger _logger;

        /// <summary>
        /// Retries only SSOUnexpectedErrorException, up to 3 times with a fixed 10 second wait, so
        /// one call can run 4 times and block for about 30 seconds; other SSO exceptions reach the
        /// caller at once. Execute is synchronous, so the waits block the calling thread.
        /// </summary>
        private readonly RetryPolicy _retryPolicy = Policy
            .Handle<SSO.SSOUnexpectedErrorException>()
            .WaitAndRetry(
                retryCount: 3,
                sleepDurationProvider: attempt => TimeSpan.FromSeconds(10),
                onRetry: (exception, timespan, retryCount, context) =>
                {
                    AppLoggerWrapper.Error($"Retry sso action, retryCount - {retryCount}", exception);
                });

        public IBARDConnector(IGlobalServersAddressing globalServersAddressing, IRidProvider ridProvider,
            IIB24Profiles profiles, ISystemInformation systemInformationProvider, ILogger logger)
        {
            _globalServersAddressing = globalServersAddressing;
            _ridProvider = ridProvider;
            _profiles = profiles;
            _systemInformationProvider = systemInformationProvider;
            _logger = logger;

            // Subscribed before the initial build so later address updates still reach the
            // connector even if addresses are not set yet.
            _globalServersAddressing.AddressesChanged += (sender, args) =>
            {
                if (args.AddressName == AddressName.Sso || args.AddressName == AddressName.SsoApps)
                {
                    ChangeSSOAddress();
                }
            };

            // Without addresses the connector stays null here and is only created when an
            // AddressesChanged event arrives with both SSO addresses present.
            if (_globalServersAddressing.AddressesSet)
            {
                PreapareSSOConnector();
            }

        }

        private void PreapareSSOConnector()
        {
            // Each call creates a new client, so certificates added to the previous instance do
            // not carry over and must be added again below.
            SSOConnector = new SSOClient(_globalServersAddressing.GetCurrentAddress(AddressName.Sso),
                _globalServersAddressing.GetCurrentAddress(AddressName.SsoApps));
            // The environment flag selects which embedded application certificate and password are
            // attached to the new client.
            if (_globalServersAddressing.SsoProductionEnv)
            {
                var cert =
                    "<PRODUCTION_APP_CERTIFICATE_BASE64>";
                var pass = "<PRODUCTION_APP_CERTIFICATE_PASSWORD>".ToCharArray();

                SSOConnector.AddRawAppCertificate(Convert.FromBase64String(cert), pass);
            }
            else
            {
                var cert =
                    "<TEST_APP_CERTIFICATE_BASE64>";
                var pass = "<TEST_APP_CERTIFICATE_PASSWORD>".ToCharArray();

                SSOConnector.AddRawAppCertificate(Convert.FromBase64String(cert), pass);
            }
        }

        public string EncryptAlt(string alt)
        {
            // Needs the connector to exist; it is only created once the addresses are set.
            return ExecuteWithRetry(() => SSOConnector.EncryptToken(alt));
        }

        private void ChangeSSOAddress()
        {
            // Both addresses are required because the client constructor takes them together; a
            // change to only one waits until the other is known.
            if (_globalServersAddressing.HasAddress(AddressName.Sso)
                && _globalServersAddressing.HasAddress(AddressName.SsoApps))
            {
                PreapareSSOConnector();
            }
        }

        /// <summary>
        /// Token path: tries the current alt, falls back once to the stored old alt on an
        /// unauthorized error, and then completes authentication with the chosen old/new alt pair.
        /// rid is reassigned along the way because the helpers may replace it after an expiry.
        /// </summary>
        public async Task RefreshWithAutoAuthCredentials(IAuthCredentials credentials)
        {
            var rid = await _ridProvider.GetRid();
            // Throws InvalidCastException if the credentials are not IAutoAuthCredentials;
            // RefreshSSO only calls this after that type check.
            var castedCredentials = (IAutoAuthCredentials)credentials;

            string choosenNewAlt, choosenOldAlt;
            try
            {
                try
                {
                    // A non-empty alt stored in the profiles takes precedence over the one carried
                    // in the credentials object, which is updated in place.
                    var alt = _profiles.GetAlt(credentials.Login);

                    if (!string.IsNullOrEmpty(alt) && castedCredentials.Alt != alt)
                    {
                        castedCredentials.Alt = alt;
                    }

                    var preAuthenticateFromTokenResult = await this.PreAuthenticateFromToken(castedCredentials.Alt, rid, credentials.Login);
                    var newAlt = preAuthenticateFromTokenResult.NewAlt;

                    rid = preAuthenticateFromTokenResult.Rid;

                    // Saves the new alt with the alt just used as the old value, before the final
                    // authentication step.
                    _profiles.SaveAlt(castedCredentials.Login, castedCredentials.SSOUserHash, newAlt, castedCredentials.Alt, castedCredentials.AccountId);

                    choosenNewAlt = newAlt;
                    choosenOldAlt = castedCredentials.Alt;
                }
                catch (SSO.UnauthorizedOperationException)
                {
                    try
                    {
                        // A null old alt means there is nothing to fall back to; the rethrow below
                        // is caught by the inner handler, so the credentials are still removed.
                        var oldAlt = _profiles.GetOldAlt(credentials.Login);
                        if (oldAlt == null)
                        {
                            _logger.Warn("{message}", "Old alt is null");
                            throw;
                        }
                        var preAuthenticateFromTokenResult = await this.PreAuthenticateFromToken(oldAlt, rid, credentials.Login);
                        var newAlt = preAuthenticateFromTokenResult.NewAlt;

                        rid = preAuthenticateFromTokenResult.Rid;
                        
                        _profiles.SaveAlt(castedCredentials.Login, castedCredentials.SSOUserHash, newAlt, oldAlt, castedCredentials.AccountId);

                        choosenNewAlt = newAlt;
                        choosenOldAlt = oldAlt;
                    }
                    catch (SSO.UnauthorizedOperationException)
                    {
                        // A second unauthorized error, whether from the old alt or from a missing
                        // one, removes the stored credentials before rethrowing.
                        _profiles.RemoveCredentialsByLogin(credentials.Login, credentials.Sid, false);

                        throw;
                    }
                }
            }
            catch (SSO.InvalidCredentialsException)
            {
                _profiles.RemoveCredentialsByLogin(credentials.Login, credentials.Sid, false);

                throw;
            }

            // Only reached after one pre-authentication succeeded, so both chosen alts are
            // assigned here.
            var authenticateFromTokenResult = await this.AuthenticateFromToken(rid, choosenOldAlt, choosenNewAlt);
            var ssoResult = authenticateFromTokenResult.SSOResult;
            rid = authenticateFromTokenResult.Rid;

            SSOSession = ssoResult.SessionParameters;
            // Saved with a null old value once the session is established, so only the new alt
            // remains stored.
            _profiles.SaveAlt(credentials.Login, SSOSession.UserHash, choosenNewAlt, null, credentials.AccountId);
            NextAuthCredentials = new AutoAuthCredentials(castedCredentials.Login, castedCredentials.Sid,
                castedCredentials.SSOUserHash, choosenNewAlt, null,
                castedCredentials.AccountHash, castedCredentials.AccountId);
        }

        /// <summary>
        /// Returns the rid actually used so the caller reuses it in the following authentication
        /// step.
        /// </summary>
        private async Task<PreAuthenticateFromTokenResult> PreAuthenticateFromToken(string alt, string rid, string login)
        {
            string newAlt;
            try
            {
                _logger.Trace("{message} {rid} {alt}", "PreAuthenticateFromToken", rid, alt);

                newAlt = ExecuteWithRetry(() =>
                    SSOConnector.PreAuthenticateFromTokenEx(rid, login, alt, _systemInformationProvider.GetInfo().DeviceId));
            }
            catch (SSO.RidExpiredException e)
            {
                // Only one retry with a fresh rid; a second RidExpiredException from the call
                // below propagates to the caller.
                rid = await _ridProvider.GetRid();

                _logger.Warn(e, "{message} {rid} {alt}", "PreAuthenticateFromToken - RidExpired", rid, alt);

                newAlt = ExecuteWithRetry(() =>
                    SSOConnector.PreAuthenticateFromTokenEx(rid, login, alt, _systemInformationProvider.GetInfo().DeviceId));
            }

            _logger.Trace("{message} {newAlt}", "PreAuthenticateFromToken - alt received", newAlt);

            return new PreAuthenticateFromTokenResult(newAlt, rid);
        }

        private async Task<AuthenticateFromTokenResult> AuthenticateFromToken(string rid, string choosenOldAlt, string choosenNewAlt)
        {
            IAuthResult ssoResult;

            try
            {
                _logger.Trace("{message} {rid} {oldAlt} {newAlt}", "AuthenticatingFromToken", rid, choosenOldAlt,
                    choosenNewAlt);

                // The same rid is used for both the first try and the retry policy's repeats; only
                // RidExpiredException leads to a new rid.
                ssoResult = ExecuteWithRetry(() =>
                    SSOConnector.AuthenticateFromTokenEx(rid, choosenOldAlt, choosenNewAlt,
                        _systemInformationProvider.GetInfo().DeviceId));
            }
            catch (SSO.RidExpiredException e)
            {
                rid = await _ridProvider.GetRid();

                _logger.Warn(e, "{message} {rid} {oldAlt} {newAlt}", "AuthenticatingFromToken - RidExpired - trying getting new rid", rid, choosenOldAlt, choosenNewAlt);

                ssoResult = ExecuteWithRetry(() =>
                    SSOConnector.AuthenticateFromTokenEx(rid, choosenOldAlt, choosenNewAlt,
                        _systemInformationProvider.GetInfo().DeviceId));
            }

            return new AuthenticateFromTokenResult(ssoResult, rid);
        }

        private async Task RefreshWithPlainAuthCredentials(IAuthCredentials credentials)
        {
            // Throws InvalidCastException for other credential types; RefreshSSO checks the type
            // first.
            var castedCredentials = (IPlainAuthCredentials)credentials;

            var ssoResult = await Authenticate(castedCredentials);

            // The autologon token from the password sign-in becomes the alt, so the next refresh
            // uses the token path instead of the password.
            NextAuthCredentials = new AutoAuthCredentials(credentials.Login, credentials.Sid,
                ssoResult.SessionParameters.UserHash, ssoResult.AutologonToken, null,
                castedCredentials.AccountHash, castedCredentials.AccountId);


            SSOSession = ssoResult.SessionParameters;

            _profiles.SaveAlt(credentials.Login, SSOSession.UserHash, ssoResult.AutologonToken, null, credentials.AccountId);
        }

        public async Task<IAuthResult> Authenticate(IPlainAuthCredentials credentials)
        {
            // Fetches a rid for each call; on expiry a second rid is fetched and the call is made
            // once more, with any further expiry propagating.
            var rid = await _ridProvider.GetRid();

            IAuthResult ssoResult;
            try
            {
                ssoResult = ExecuteWithRetry(() =>
                    SSOConnector.AuthenticateEx(rid,
                        credentials.Login,
                        credentials.Password,
                        _systemInformationProvider.GetInfo().DeviceId));
            }
            catch (SSO.RidExpiredException e)
            {
                _logger.Warn(e);
                rid = await _ridProvider.GetRid();
                ssoResult = ExecuteWithRetry(() =>
                    SSOConnector.AuthenticateEx(rid,
                        credentials.Login,
                        credentials.Password,
                        _systemInformationProvider.GetInfo().DeviceId));
            }

            return ssoResult;
        }

        public async Task RefreshSSO(IAuthCredentials credentials)
        {
            // The plain check comes first, so an object implementing both interfaces takes the
            // password path.
            if (credentials is IPlainAuthCredentials)
            {
                await RefreshWithPlainAuthCredentials(credentials);
            }
            else if (credentials is IAutoAuthCredentials)
            {
                await RefreshWithAutoAuthCredentials(credentials);
            }
            else
                throw new InvalidOperationException("No others credentials accepted for SSO.");
        }

        public async Task RefreshSSO()
        {
            // Throws InvalidOperationException if no refresh has yet succeeded, because
            // NextAuthCredentials is still null.
            await RefreshSSO(NextAuthCredentials);
        }

        /// <summary>
        /// Runs a full pre-authenticate and authenticate cycle and reports whether the session's
        /// user hash matches the given one. Any exception, including exhausted retries, results in
        /// false.
        /// </summary>
        public async Task<bool> VerifyAlt(string alt, string userHash)
        {
            try
            {
                var rid = await _ridProvider.GetRid();
                var newAlt = ExecuteWithRetry(() =>
                    SSOConnector.PreAuthenticateFromTokenEx(rid, userHash, alt, _systemInformationProvider.GetInfo().DeviceId));

                var authenticateFromTokenResult = ExecuteWithRetry(() =>
                    SSOConnector.AuthenticateFromTokenEx(rid, alt, newAlt, _systemInformationProvider.GetInfo().DeviceId));

                return userHash == authenticateFromTokenResult.SessionParameters.UserHash;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the action under the shared retry policy, returning its result or throwing the last
        /// exception once retries are used up.
        /// </summary>
        private T ExecuteWithRetry<T>(Func<T> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            return _retryPolicy.Execute(action);
        }

        /// <summary>
        /// Carries the issued alt together with the rid actually used, which may differ from the
        /// caller's rid after an expiry.
        /// </summary>
        private class PreAuthenticateFromTokenResult
        {
            public string NewAlt { get; }
            public string Rid { get; }

            public PreAuthenticateFromTokenResult(string newAlt, string rid)
            {
                NewAlt = newAlt;
                Rid = rid;
            }
        }

        /// <summary>
        /// Pairs the authentication result with the rid it was obtained with.
        /// </summary>
        private class AuthenticateFromTokenResult
        {
            public IAuthResult SSOResult { get; }
            public string Rid { get; }

            public AuthenticateFromTokenResult(IAuthResult ssoResult, string rid)
            {
                SSOResult = ssoResult;
                Rid = rid;
            }
        }
    }
}
