/*
 * Starts the agent's remoting entry point once and exercises the API objects it hands out. The
 * tests cover logon and logoff, listing and adding database backup tasks, creating a default
 * schedule, and browsing, downloading, deleting and versioning in storage. The user's services are
 * configured fakes. Storage calls go through the real public API client to a small HttpListener
 * that answers two routes and refuses the rest. The proxy, the captured requests and the captured
 * schedule are static and shared by every test, because xUnit creates a new instance per test, so
 * tests remove what they add.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using galraRix.Api;
using galraRix.Api.Remoting;
using Helpers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests.Agent
{
    /// <summary>
    /// The remoting API as the desktop client reaches it: the agent's StartRemoting opens the
    /// IPC channel, and each call crosses it to ApiProvider and the API it creates. The service
    /// administrator and the user's services stand in for the agent's, which the build does not hold yet.
    /// </summary>
    public class RemotingApiTests
    {
        /// <summary>
        /// Makes the check and the start in Provider atomic, so StartRemoting runs at most once.
        /// </summary>
        private static readonly object StartLock = new object();
        private static IApiProvider _provider;
        /// <summary>
        /// The schedule API id that GetDbScheduleApiId returns for schedule id 7. Every other id
        /// gets Guid.Empty.
        /// </summary>
        private static readonly Guid ScheduleApiId = Guid.NewGuid();
        /// <summary>
        /// Every model passed to AddMultiTask. The handler and the tests both lock it on each
        /// access.
        /// </summary>
        private static readonly List<AddMultiDbTaskAPIModel> Added = new List<AddMultiDbTaskAPIModel>();
        /// <summary>
        /// The schedule API id reported for the schedule created when a task comes without one. The
        /// default-schedule test removes requests carrying this id.
        /// </summary>
        private static readonly Guid DefaultScheduleApiId = Guid.NewGuid();
        /// <summary>
        /// The schedule last passed to AddDbSchedule, which GetDbSchedule hands back.
        /// </summary>
        private static global::Schedules.Schedules.DatabaseSchedule AddedDbSchedule;

        private static IApiProvider Provider()
        {
            lock (StartLock)
            {
                // Later calls reuse the same proxy instead of starting remoting again.
                if (_provider != null) return _provider;
                Helpers.Logging.IbardLogManager.SetApplicationWideLogger(NLog.LogManager.CreateNullLogger());
                var user = new Fake<ILoggedUserContext>()
                    .On("GetLogger", _ => NLog.LogManager.CreateNullLogger()).On("get_Email", _ => "erp@example.com").Object;
                // The single task the listing test reads back: server SQL01, database Sales, SQL
                // Server authentication and schedule id 7.
                var tasks = new List<IDatabaseBackupTask>
                {
                    new MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask(1, "SQL01", "Sales", CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer, "sa", "pw", 7, GarraNia.Paths.IBardVisualRemotePath.Wrap("IBARD://?udir/SQL"), System.IO.Path.GetTempPath(), null, null, false, 3, 11, true, true, null, 5)
                };
                var backups = new Fake<ISingleDbBackupService>().On("GetBackupTasks", _ => tasks).Object;
                // AddDbSchedule captures the schedule and answers id 8. GetDbSchedule then returns
                // that captured schedule with DefaultScheduleApiId.
                var schedules = new Fake<IScheduleService>().On("GetDbScheduleApiId", a => (long)a[0] == 7 ? ScheduleApiId : Guid.Empty)
                    .On("GetDbSchedules", _ => new List<CoreStructure.DbScheduleServiceGetModel>())
                    .On("AddDbSchedule", a => { AddedDbSchedule = (global::Schedules.Schedules.DatabaseSchedule)a[0]; return Task.FromResult(8L); })
                    .On("GetDbSchedule", _ => new CoreStructure.DbScheduleServiceGetModel(AddedDbSchedule, DefaultScheduleApiId)).Object;
                // Answers 21 for every added task, the id the add test expects back.
                var multiDbTasks = new Fake<MSSqlServerBackup.IMultiDbTaskService>()
                    .On("AddMultiTask", a => { lock (Added) Added.Add((AddMultiDbTaskAPIModel)a[0]); return Task.FromResult(21L); }).Object;
                var storage = new StorageListing();
                // Points the public API client at the local listener. The handler for subscribing
                // to AddressesChanged ignores the subscription.
                var addressing = new Fake<Communication.Communication.ILoggedServersAddressing>()
                    .On("GetCurrentAddress", _ => storage.Address).On("add_AddressesChanged", _ => null).Object;
                // The session values the client reads: a fixed local session id and no region.
                var session = new Fake<Communication.IUserSessionMaintainer>()
                    .On("get_LocalSessionId", _ => "session-1").On("get_RegionId", _ => (Guid?)null).On("add_SessionChanged", _ => null).Object;
                // A minimal DI container supplies the IHttpClientFactory the client needs.
                var httpClients = new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<System.Net.Http.IHttpClientFactory>();
                // The real client is used, so storage operations become HTTP requests to the
                // listener.
                var publicApi = new Communication.PublicApi.PublicApiClient(addressing, session, httpClients, NLog.LogManager.CreateNullLogger());
                var facade = new Fake<IUserFacade>()
                    .On("get_LoggedUserContext", _ => user).On("get_DatabaseBackupManager", _ => backups)
                    .On("get_ScheduleService", _ => schedules).On("get_MultiDbTaskService", _ => multiDbTasks)
                    .On("get_PublicApiClient", _ => publicApi).Object;
                // The matching password logs the user other on to a facade with nothing
                // configured, and every other user on to the facade above. Any other password
                // throws invalid credentials.
                var administrator = new Fake<IServiceAdministrator>()
                    .On("LogIn", a => (string)a[1] == "secret"
                        ? Task.FromResult((string)a[0] == "other" ? new Fake<IUserFacade>().Object : facade)
                        : Task.FromException<IUserFacade>(new Dalnerix.SSO.Client.Exceptions.SSO.InvalidCredentialsException("wrong password"))).Object;
                galraRix.Api.MainLogicV2.StartRemoting(administrator);
                // Gets a proxy to the ApiProvider that StartRemoting published. Each call through
                // it crosses the IPC channel.
                _provider = (IApiProvider)Activator.GetObject(typeof(IApiProvider), "ipc://localhost:9091/ApiProvider");
                return _provider;
            }
        }

        [Fact]
        public void LogOn_ListsTheUsersDatabaseTasks_ThenLogOffClosesTheSession()
        {
            var api = Provider().CreateApi(null);

            // The password is passed as a char array, and LogOnEx reports success as a bool.
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));
            Assert.True(api.IsLogged);
            var task = Assert.Single(api.ListDatabaseBackupTask());
            Assert.Equal("SQL01", task.InstanceName);
            Assert.Equal("Sales", task.DatabaseName);
            // SQL Server authentication appears in this API as UserPassword.
            Assert.Equal(galraRix.Api.AuthenticationType.UserPassword, task.AuthenticationType);
            Assert.Equal(7, task.ScheduleId);
            Assert.True(task.Encrypted);

            api.LogOff();
            Assert.False(api.IsLogged);
            // After LogOff, the same API object refuses calls with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => api.ListDatabaseBackupTask());
        }

        [Fact]
        public void AddDatabaseBackupTask_AsksForAMultiDatabaseTaskOfTheOneDatabase_OnTheTasksSchedule()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));

            // ScheduleId 7 resolves through GetDbScheduleApiId to ScheduleApiId, and MaxFiles 5
            // becomes the retention count.
            var id = api.AddDatabaseBackupTaskv2(new galraRix.Api.DatabaseBackupTask
            {
                InstanceName = "SQL01", DatabaseName = "Stock", AuthenticationType = galraRix.Api.AuthenticationType.UserPassword,
                User = "sa", Password = "pw".ToCharArray(), ScheduleId = 7, Encrypted = true, MaxFiles = 5,
                TargetRemotePath = new NetFolderInfo("IBARD://?udir/SQL", System.IO.FileAttributes.Directory, DateTime.Now, true, false, false)
            });

            Assert.Equal(21, id);
            AddMultiDbTaskAPIModel request;
            // Added is shared by the class. The default-schedule test removes its own entry, so
            // this one stays single.
            lock (Added) request = Assert.Single(Added);
            // The task name joins the instance and database names with a space.
            Assert.Equal("SQL01 Stock", request.Name);
            Assert.Equal("SQL01", request.Server.Name);
            // UserPassword maps back to SqlServer authentication, and the password chars arrive as
            // a string.
            Assert.Equal(CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer, request.Authentication.Type);
            Assert.Equal("pw", request.Authentication.Password);
            Assert.Equal(new[] { "Stock" }, request.Scope.DatabaseNames);
            Assert.Equal(5u, request.Retention.NumberOfBackups);
            Assert.Equal(ScheduleApiId, request.ScheduleSettings.ScheduleId);
            // A task carrying only an instance name is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => api.AddDatabaseBackupTaskv2(new galraRix.Api.DatabaseBackupTask { InstanceName = "SQL01" }));
            api.LogOff();
        }

        [Fact]
        public void AddDatabaseBackupTask_WithNoSchedule_CreatesTheDefaultScheduleWithItsWeeklyTriggerAtSeven()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));

            // ScheduleId 0 gives the task no schedule, so the API creates the default one through
            // AddDbSchedule.
            api.AddDatabaseBackupTask(new galraRix.Api.DatabaseBackupTask
            {
                InstanceName = "SQL01", DatabaseName = "Stock", AuthenticationType = galraRix.Api.AuthenticationType.UserPassword,
                User = "sa", Password = "pw".ToCharArray(), ScheduleId = 0, Encrypted = true, MaxFiles = 5,
                TargetRemotePath = new NetFolderInfo("IBARD://?udir/SQL", System.IO.FileAttributes.Directory, DateTime.Now, true, false, false)
            });
            // Removes the request this test added, found by DefaultScheduleApiId, so the other add
            // test still finds exactly one.
            lock (Added) Added.RemoveAll(r => r.ScheduleSettings.ScheduleId == DefaultScheduleApiId);
            api.LogOff();

            // The captured default schedule must have exactly one full-backup trigger, weekly and
            // beginning at seven.
            var trigger = Assert.IsType<global::Schedules.AppTriggers.WeeklyTrigger>(Assert.Single(AddedDbSchedule.FullBackupTriggers));
            Assert.Equal(new TimeSpan(7, 0, 0), Assert.IsType<global::Schedules.TimeSettings.BeginTimeOption>(trigger.TimeSettings).BeginTime);
        }

        [Fact]
        public void Download_OfAFileTheStorageDoesNotHold_FailsForTheCaller()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));
            // A unique file name under the temp folder, so the check below cannot see a leftover
            // file from an earlier run.
            var localPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            Assert.ThrowsAny<Exception>(() => api.Download("IBARD://Documents/missing.pdf", localPath));
            // The failed download must not leave a file behind.
            Assert.False(System.IO.File.Exists(localPath));
            api.LogOff();
        }

        [Fact]
        public void Delete_ThatTheStorageRefuses_FailsForTheCaller()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));

            Assert.ThrowsAny<Exception>(() => api.Delete("IBARD://Documents"));
            api.LogOff();
        }

        [Fact]
        public void VersionControl_ThatTheStorageRefuses_FailsForTheCaller()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));

            Assert.ThrowsAny<Exception>(() => api.SetVersionControl("IBARD://Documents", true));
            api.LogOff();
        }

        [Fact]
        public void Browse_ListsTheFoldersAndFilesUnderAFolder_ByItsIdInTheUsersStorage()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));
            var documents = new NetFolderInfo("IBARD://Documents", System.IO.FileAttributes.Directory, DateTime.Now, true, false, false);

            // The Documents path resolves to id 5 at get-file-id, and the children of 5 are one
            // folder and one file.
            var folder = Assert.Single(api.ListSubNetFolders(documents));
            Assert.Equal("erp@example.com/Documents/Invoices", folder.FullPath);
            var file = Assert.Single(api.ListSubNetFiles(documents));
            Assert.Equal("erp@example.com/Documents/offer.pdf", file.FullPath);
            // The combined item listing holds both the folder and the file.
            Assert.Equal(2, api.ListSubNetFolderItems(documents).Length);
            api.LogOff();
        }

        /// <summary>The user's storage as the public API lists it: the id of a path, and the children of an id.</summary>
        private sealed class StorageListing
        {
            /// <summary>
            /// Bound to a free loopback port and served on a background thread, so it never keeps
            /// the test process alive.
            /// </summary>
            private readonly System.Net.HttpListener _listener = new System.Net.HttpListener();

            public StorageListing()
            {
                Address = $"http://127.0.0.1:{ErpApiTests.FreePort()}/";
                _listener.Prefixes.Add(Address);
                _listener.Start();
                new System.Threading.Thread(Serve) { IsBackground = true }.Start();
            }

            public string Address { get; }

            /// <summary>
            /// Handles one request at a time until the listener stops. GetContext blocks until the
            /// next request arrives.
            /// </summary>
            private void Serve()
            {
                while (_listener.IsListening)
                {
                    var context = _listener.GetContext();
                    // The body is read in full because the id lookup matches on the folder path
                    // inside it.
                    var body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                    string answer = null;
                    // Only a get-file-id request naming the Documents folder gets id 5, and only a
                    // children request for 5 gets a listing.
                    if (context.Request.Url.AbsolutePath == "/storage/personal/get-file-id" && body.Contains("\"erp@example.com/Documents\""))
                        answer = "{\"fileId\": 5}";
                    else if (context.Request.Url.AbsolutePath == "/storage/personal/files/5/children/optima")
                        answer = "{\"items\": [" +
                                 "{\"fileId\": 6, \"folder\": true, \"fullPath\": \"erp@example.com/Documents/Invoices\", \"creationDate\": \"2026-01-01T10:00:00\"}," +
                                 "{\"fileId\": 7, \"folder\": false, \"size\": 120, \"fullPath\": \"erp@example.com/Documents/offer.pdf\", \"creationDate\": \"2026-01-01T10:00:00\"}]}";
                    // Any other request gets 404 with an empty JSON object, the refusal that the
                    // download, delete and version-control tests rely on.
                    context.Response.StatusCode = answer == null ? 404 : 200;
                    context.Response.ContentType = "application/json";
                    var bytes = System.Text.Encoding.UTF8.GetBytes(answer ?? "{}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
        }

        [Fact]
        public void LogOn_AsAnotherUserWhileOneIsLoggedOn_IsRefusedAndTheFirstSessionStays()
        {
            var api = Provider().CreateApi(null);
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));

            // Logging on as another user while erp is logged on returns false.
            Assert.False(api.LogOnEx("other", "secret".ToCharArray()));
            // Logging on again as the same user succeeds, and the first session still lists its
            // task.
            Assert.True(api.LogOnEx("erp", "secret".ToCharArray()));
            Assert.Equal("SQL01", Assert.Single(api.ListDatabaseBackupTask()).InstanceName);
            api.LogOff();
        }

        [Fact]
        public void LogOn_WithAWrongOrNoPassword_IsRefused()
        {
            var api = Provider().CreateApi(null);

            // A wrong password makes the LogIn handler throw, and LogOnEx reports it as false.
            Assert.False(api.LogOnEx("erp", "wrong".ToCharArray()));
            // A null password is refused too, and neither attempt leaves the API logged on.
            Assert.False(api.LogOnEx("erp", null));
            Assert.False(api.IsLogged);
        }
    }
}
