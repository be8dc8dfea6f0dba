/*
 * Runs the SSO client against the local service that CloudStandIn starts for one login and
 * password, given to it as "login:password". The constructor points the SSO_ADDRESS and
 * SSO_APPS_ADDRESS environment variables at that service and builds a shared SSOClient. Dispose
 * clears the variables and disposes the service. xUnit builds a new instance for each test, so
 * each test gets its own service and client. Tests follow the client's call order:
 * InitAuthentication returns a rid, and AuthenticateEx or the two token calls use that rid. The
 * autologon token they return is then checked locally or spent on a later sign-in.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Communication.Communication;
using Communication.SpringApi;
using Dalnerix.SSO.Client;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Helpers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests.Auth
{
    /// <summary>
    /// Sign-in against the stand-in of the cloud's sign-in and addressing services
    /// (stubs/auth/sso_standin.py) on loopback, with the SSO address setting pointed at it.
    /// </summary>
    public class SignInTests : IDisposable
    {
        const string Login = "user@example.test";
        /// <summary>
        /// Kept as char[], because AuthenticateEx and AuthenticateLocally take the password that
        /// way.
        /// </summary>
        static readonly char[] Password = "right-password".ToCharArray();
        readonly CloudStandIn _standIn;
        readonly SSOClient _client;

        public SignInTests()
        {
            _standIn = new CloudStandIn($"{Login}:{new string(Password)}");
            var address = _standIn.Address;
            // The first test builds its client from GlobalServersAddressing with no address given,
            // so these variables are what lead it to this service.
            Environment.SetEnvironmentVariable("SSO_ADDRESS", address);
            Environment.SetEnvironmentVariable("SSO_APPS_ADDRESS", address + "/sso-secured/");
            _client = new SSOClient(address, address + "/sso-secured/");
        }

        public void Dispose()
        {
            // Cleared so that later code does not resolve addresses of a service that has been
            // disposed.
            Environment.SetEnvironmentVariable("SSO_ADDRESS", null);
            Environment.SetEnvironmentVariable("SSO_APPS_ADDRESS", null);
            _standIn.Dispose();
        }

        [Fact]
        public void SignIn_WithTheRightPassword_AtTheAddressesAndRidThatTheCloudGives_OpensASession()
        {
            var logger = NLog.LogManager.CreateNullLogger();
            // A null logger is made application-wide, so code that reads the shared logger writes
            // nothing.
            Helpers.Logging.IbardLogManager.SetApplicationWideLogger(logger);
            var addressing = new GlobalServersAddressing(logger);
            var httpClients = new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<System.Net.Http.IHttpClientFactory>();
            // GetRid is waited on with .Result. The rid it returns must be the one the opened
            // session reports.
            var rid = new RidProvider(addressing, new AppVersion(), httpClients, logger).GetRid().Result;
            var client = new SSOClient(addressing.GetCurrentAddress(AddressName.Sso), addressing.GetCurrentAddress(AddressName.SsoApps));

            var result = client.AuthenticateEx(rid, Login, Password, "device-1");

            Assert.False(string.IsNullOrEmpty(result.SessionParameters.Tgt));
            Assert.Equal(rid, result.SessionParameters.Rid);
            // The autologon token must accept the right password locally and reject any other.
            Assert.True(client.AuthenticateLocally(Login, Password, result.AutologonToken));
            Assert.False(client.AuthenticateLocally(Login, "other".ToCharArray(), result.AutologonToken));
        }

        [Fact]
        public void SignIn_WithAWrongPassword_IsRefusedAndRecordedAsTheLastError()
        {
            var rid = _client.InitAuthentication();

            // The refused sign-in must leave the exception's code and message as the client's last
            // error.
            var error = Assert.Throws<InvalidCredentialsException>(() => _client.AuthenticateEx(rid, Login, "wrong".ToCharArray(), "device-1"));

            Assert.Equal(error.ErrorCode, _client.GetLastErrorCode());
            Assert.Equal(error.Message, _client.GetLastErrorMessage());
        }

        [Fact]
        public void SignIn_WithAnUnknownRid_ThrowsRidExpired_ByPasswordAndByToken()
        {
            Assert.Throws<RidExpiredException>(() => _client.AuthenticateEx("not-a-rid", Login, Password, "device-1"));
            // A valid token is obtained first, so the token call below fails because of the rid
            // alone, not because of the token.
            var saved = _client.AuthenticateEx(_client.InitAuthentication(), Login, Password, "device-1").AutologonToken;
            Assert.Throws<RidExpiredException>(() => _client.PreAuthenticateFromTokenEx("not-a-rid", Login, saved, "device-1"));
        }

        [Fact]
        public void RememberedUser_IsReauthorizedWithItsSavedToken_WhichIsThenReplaced()
        {
            var saved = _client.AuthenticateEx(_client.InitAuthentication(), Login, Password, "device-1").AutologonToken;

            // The token sign-in needs a fresh rid. PreAuthenticateFromTokenEx returns the next
            // token, and AuthenticateFromTokenEx is handed both the saved token and the next one.
            var rid = _client.InitAuthentication();
            var next = _client.PreAuthenticateFromTokenEx(rid, Login, saved, "device-1");
            var session = _client.AuthenticateFromTokenEx(rid, saved, next, "device-1");

            // The session carries the new token, and that token must match the password locally.
            Assert.Equal(next, session.AutologonToken);
            Assert.False(string.IsNullOrEmpty(session.SessionParameters.UserHash));
            Assert.True(_client.AuthenticateLocally(Login, Password, next));
            // The replaced token no longer signs in.
            Assert.Throws<UnauthorizedOperationException>(() => _client.PreAuthenticateFromTokenEx(_client.InitAuthentication(), Login, saved, "device-1"));
        }

        [Fact]
        public void TMAddressing_HoldsTheAddressesOfItsAddressingService_OnceBuilt()
        {
            // The second argument is null, so the SsoApps address can only come from the
            // addressing service's answer at /addressing.
            var addressing = new TMServersAddressing(_standIn.Address + "/addressing", null);

            Assert.Equal(_standIn.Address + "/sso-secured/", addressing.GetCurrentAddress(AddressName.SsoApps));
        }

        [Fact]
        public void Addresses_AnUnavailableAnswerWithoutAnErrorObject_IsAnError_NotEmptyAddresses()
        {
            using (var listener = new HttpListener())
            {
                // The returned address is used with "addressing" appended directly, so it is
                // expected to end in a slash.
                var address = Tests.Managers.Addressing.Listen(listener);
                // The listener answers one request only: a 503 whose JSON body has a message but
                // no error object.
                listener.GetContextAsync().ContinueWith(t =>
                {
                    var body = Encoding.UTF8.GetBytes("{\"message\":\"Service unavailable\"}");
                    t.Result.Response.StatusCode = 503;
                    t.Result.Response.ContentType = "application/json";
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });

                // GetAddresses must throw SSOUnexpectedErrorException for that answer rather than
                // return empty addresses.
                Assert.Throws<SSOUnexpectedErrorException>(() => _client.GetAddresses(new VersionInfo(), new Uri(address + "addressing")));
            }
        }
    }
}
