/*
 * Test host that starts the agent's REST API on a loopback port, with a Unity container wired like
 * the main one. The profile store and each user's facade are fakes. The constructor configures the
 * fakes before it builds ServiceAdministrator and the web host, so the first request already meets
 * them. ServiceAdministrator gets NewUserFacade as its facade factory. The fake session accepts
 * only RightAlt. After sign-in, the facade exposes the UserServices entries, and tests call Send
 * with the token that SignIn returns.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Api;
using AuthServices.Services;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Communication;
using Helpers;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json;
using NLog;
using Profiles.DTOs;
using Profiles.Interfaces;
using Unity;
using WebSocketCommunication;

namespace Tests.Api
{
    /// <summary>
    /// The agent's local REST API as 009's ApiServer and Startup build it, on a free loopback port,
    /// with the sign-in services of 052 registered as the main container does. The profile store
    /// and the user's cloud session are doubles: the first reads the hidden string table, the
    /// second is the cloud. A facade's services come from UserServices, set by each test.
    /// </summary>
    internal sealed class ApiHost : IDisposable
    {
        /// <summary>
        /// The only alt the fake cloud accepts, either plain or in the "encrypted:" form that the
        /// fake EncryptAlt produces.
        /// </summary>
        public const string RightAlt = "right-alt";
        private readonly IWebHost _host;
        /// <summary>
        /// Tokens the fake profile store has saved: SaveClientToken adds, FindClientToken checks
        /// and RemoveUserProfile removes, so a token counts as known only from when it is saved
        /// until it is removed.
        /// </summary>
        private readonly HashSet<string> _clientTokens = new HashSet<string>();
        private readonly Action<IUnityContainer> _registerUserServices;

        /// <summary>
        /// rememberedUsers become the profile store's answer to GetDefaultUsers.
        /// </summary>
        public ApiHost(Dictionary<string, object> userServices, Action<IUnityContainer> registerUserServices = null,
            params IAuthCredentials[] rememberedUsers)
        {
            UserServices = userServices;
            // The no-op default lets NewUserFacade call it unconditionally.
            _registerUserServices = registerUserServices ?? (c => { });
            var logger = LogManager.CreateNullLogger();
            // The application-wide logger is replaced too, so code that logs through
            // IbardLogManager writes nowhere.
            Helpers.Logging.IbardLogManager.SetApplicationWideLogger(logger);
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(logger);
            container.RegisterInstance<ISystemInformation>(new SimpleSystemInformation());
            // Profiles is created by its property initializer, so the instance registered here is
            // the same one that is configured below.
            container.RegisterInstance(Profiles.Object);
            // Every profile is mapped to the folder name "profile".
            container.RegisterInstance(new Fake<IProfilesMappingManager>().On("GetProfileDirName", a => "profile").Object);
            container.RegisterSingleton<IAuthorizationService, AuthorizationService>();
            container.RegisterSingleton<ITokenService, TokenService>();
            container.RegisterSingleton<IAuthorizedUsersService, AuthorizedUsersService>();
            // The store's handlers are set before the administrator and the host exist, so no
            // request can reach an unconfigured store.
            Profiles.On("GetDefaultUsers", a => rememberedUsers)
                .On("SaveClientToken", a => _clientTokens.Add((string)a[0]))
                .On("FindClientToken", a => _clientTokens.Contains((string)a[0]))
                .On("RemoveUserProfile", a => _clientTokens.Remove((string)a[0]))
                .On("GetProfileInfo", a => new UserProfileInfo { AccountId = 7, UserHash = "user-hash" });
            Administrator = new ServiceAdministrator(NewUserFacade, container,
                container.Resolve<IAuthorizationService>(), container.Resolve<ITokenService>(), container.Resolve<IAuthorizedUsersService>());
            container.RegisterInstance<IServiceAdministrator>(Administrator);
            container.RegisterWebSocketComponents();

            var port = Tests.Agent.ErpApiTests.FreePort();
            _host = ApiServer.CreateWebHostBuilder(container).UseUrls($"http://127.0.0.1:{port}").Build();
            _host.Start();
            Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        }

        public Fake<IIB24Profiles> Profiles { get; } = new Fake<IIB24Profiles>();

        /// <summary>The services that each signed-in user's facade hands out, by the facade's property name.</summary>
        public Dictionary<string, object> UserServices { get; }

        public HttpClient Client { get; }

        public IServiceAdministrator Administrator { get; }

        public HttpResponseMessage Send(HttpMethod method, string path, object body = null, string token = null)
        {
            var request = new HttpRequestMessage(method, path);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            if (token != null)
                request.Headers.TryAddWithoutValidation("Authorization", token);
            // The call blocks on .Result and hands back failing status codes instead of throwing,
            // so tests can assert on them.
            return Client.SendAsync(request).Result;
        }

        public string SignIn(string alt)
        {
            // accountId 7 and userHash match what the fake GetProfileInfo returns.
            var response = Send(HttpMethod.Post, "/api/authorize", new { alt, accountId = 7, userHash = "user-hash", systemUserId = "S-1-5-21" });
            response.EnsureSuccessStatusCode();
            // The token is read from the "token" field of the JSON answer.
            return (string)JsonConvert.DeserializeObject<dynamic>(response.Content.ReadAsStringAsync().Result).token;
        }

        /// <summary>
        /// A user's facade as WindowsUserFacade holds one: its own child container and cloud
        /// session; after sign-in it holds the user's context and services.
        /// </summary>
        private IUserFacade NewUserFacade(IUnityContainer container)
        {
            // Registering the child container in itself means that anything resolved from it that
            // asks for IUnityContainer gets this one.
            container.RegisterInstance(container);
            var facade = new Fake<IUserFacade>().Set("Container", container);
            var session = new Fake<IUserSessionMaintainer>()
                .On("EncryptAlt", a => "encrypted:" + a[0])
                .On("Authorize", a => Authorize((IAuthCredentials)a[0]));
            // On RegisterDependenciesAfterAuthorization the facade takes the user context, the
            // container registers it, the extra registrations run, and then each UserServices
            // entry becomes the facade property of that name; the order lets the extra
            // registrations resolve the context.
            facade.Set("SessionMaintaineer", session.Object)
                .On("RegisterDependenciesAfterAuthorization", a =>
                {
                    facade.Set("LoggedUserContext", a[0]);
                    container.RegisterInstance((ILoggedUserContext)a[0]);
                    _registerUserServices(container);
                    foreach (var service in UserServices)
                        facade.Set(service.Key, service.Value);
                    return null;
                });
            return facade.Object;
        }

        /// <summary>The cloud opens a session only for the right alt (encrypted as sent) or a remembered user.</summary>
        private static System.Threading.Tasks.Task<LoginResult> Authorize(IAuthCredentials credentials)
        {
            // Only IAutoAuthCredentials carry an alt, so any other credentials give null and are
            // refused; "right-alt" and "encrypted:right-alt" pass, and anything else throws.
            var alt = (credentials as IAutoAuthCredentials)?.Alt;
            if (alt != "encrypted:" + RightAlt && alt != RightAlt)
                throw new UnauthorizedAccessException("wrong alt");
            // The signed-in context has UserId 42 and the caller's AccountId, and its GetLogger
            // hands out a null logger.
            var context = new Fake<ILoggedUserContext>()
                .Set("UserId", 42L).Set("AccountId", credentials.AccountId).Set("GroupHash", "group")
                .Set("SSOUserHash", "user-hash")
                .On("GetLogger", a => LogManager.CreateNullLogger());
            return System.Threading.Tasks.Task.FromResult(new LoginResult(context.Object,
                new AuthCredentials("user@example.test", credentials.Sid, "group", credentials.AccountId)));
        }

        /// <summary>
        /// The client is disposed first; then the host is stopped, and disposed only after
        /// StopAsync has finished.
        /// </summary>
        public void Dispose()
        {
            Client.Dispose();
            _host.StopAsync().Wait();
            _host.Dispose();
        }
    }
}
