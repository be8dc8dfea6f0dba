/*
 * Hosts the ERP HTTP API with its real Startup on a free loopback port and drives it with
 * HttpClient. The user services behind the API answer through configured fakes that record what
 * the API sends them. Each test logs on through the token endpoint, passes the raw token in the
 * Authorization header, and checks the returned JSON or a captured DTO. xUnit creates a new
 * instance per test, so every test gets its own server, token map and capture list, and Dispose
 * shuts them down. The last test calls the service class directly, without the server.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ApiErp;
using AuthServices.BackupService;
using AuthServices.BackupService.DTO;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevelLogic.Schedules;
using Helpers;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json.Linq;
using Profiles.Interfaces;
using Schedules.Schedules;
using Xunit;

namespace Tests.Agent
{
    /// <summary>
    /// The ERP API served through its own Startup on loopback: tokens, the connection test,
    /// the schedules a task can take, and the refusals. The service administrator, profiles and the
    /// user's services stand in for the agent's, which the build does not hold yet.
    /// </summary>
    public class ErpApiTests : IDisposable
    {
        /// <summary>
        /// The LogIn handler accepts only this password when a password is passed. The refusal test
        /// sends another one.
        /// </summary>
        private const string Password = "secret";
        /// <summary>
        /// Filled by the AddToken handler, keyed by access token. FindCredentials looks tokens up
        /// here, so an unknown token finds no credentials.
        /// </summary>
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        /// <summary>
        /// Each DTO the API hands to AddMultiDbTaskWithSingleDatabase, kept for the add test to
        /// inspect.
        /// </summary>
        private readonly List<DatabaseTaskDTO> _added = new List<DatabaseTaskDTO>();
        private readonly IDisposable _server;
        private readonly HttpClient _client;

        public ErpApiTests()
        {
            Helpers.Logging.IbardLogManager.SetApplicationWideLogger(NLog.LogManager.CreateNullLogger());
            // No triggers: their descriptions read the texts of the thread's language, which another test switches.
            var weekly = new DatabaseSchedule { Id = 7, Name = "Weekly" };
            // Schedule Id 7 is predefined and tagged Weekly, while Id 8 is not. A request for only
            // predefined schedules must therefore drop the second.
            var schedules = new List<DbScheduleServiceGetModel>
            {
                new DbScheduleServiceGetModel(weekly, Guid.NewGuid()) { HasPredefinedName = true, PredefinedScheduleTag = DefaultScheduleApiType.Weekly },
                new DbScheduleServiceGetModel(new DatabaseSchedule { Id = 8, Name = "Mine" }, Guid.NewGuid())
            };
            var user = new Fake<ILoggedUserContext>()
                .On("get_GroupHash", _ => "group-1").On("get_SSOUserHash", _ => "user-1")
                .On("GetLogger", _ => NLog.LogManager.CreateNullLogger()).Object;
            var scheduleService = new Fake<IScheduleService>().On("GetDbSchedules", _ => schedules).Object;
            // The single task whose schedule id 7 points at the weekly schedule, and whose 11 the
            // listing reports as databaseId.
            var tasks = new List<IDatabaseBackupTask>
            {
                new MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask(1, "SQL01", "Sales", AuthenticationType.SqlServer, "sa", "pw", 7,
                    GarraNia.Paths.IBardVisualRemotePath.Wrap("IBARD://?udir/SQL"), System.IO.Path.GetTempPath(), null, null, false, 3, 11, true, true, null, 5)
            };
            // The newest backup that status reports: passed and successful, with a start time and
            // no end time, which the API must emit as a JSON null.
            var occurence = new Fake<IBackupOccurence>()
                .On("get_Status", _ => CoreStructure.TransferTasksManagement.TransferGroupStatus.Passed)
                .On("get_Outcome", _ => CoreStructure.TransferTasksManagement.TransferGroupOutcome.Success)
                .On("get_DetailedStatus", _ => CoreStructure.TransferTasksManagement.TransferGroupDetailedStatus.None)
                .On("get_StartTime", _ => (DateTime?)new DateTime(2026, 1, 1, 22, 0, 0))
                .On("get_EndTime", _ => (DateTime?)null).Object;
            // Status calls with one argument, the id, get a status carrying that id and the weekly
            // schedule. Calls with any other count throw the backup-file-not-found exception,
            // which the status test expects as a 400. Adding records the DTO and answers id 12.
            var backupService = new Fake<IDatabaseBackupTasksServiceApiErp>()
                .On("GetBackupTasksAndSchedules", _ => new BackupTasksAndSchedulesDTO(schedules, tasks))
                .On("AddMultiDbTaskWithSingleDatabase", a => { _added.Add((DatabaseTaskDTO)a[0]); return Task.FromResult<long?>(12); })
                .On("GetDatabaseTaskStatus", a => a.Length == 1
                    ? Task.FromResult(new BackupStatusDTO(occurence, new DateTime(2026, 1, 2, 22, 0, 0), (long)a[0], schedules[0]))
                    : Task.FromException<BackupStatusDTO>(new RsyncCommunication.Exceptions.DatabaseBackupFileNotFoundException(new Exception("no task")))).Object;
            // The facade the API receives after a successful logon, exposing the user context and
            // both services above.
            var facade = new Fake<IUserFacade>()
                .On("get_LoggedUserContext", _ => user).On("get_ScheduleService", _ => scheduleService)
                .On("get_BackupService", _ => backupService).Object;
            var credentials = new Fake<IAuthCredentials>().Object;
            // AddToken stores arguments 0, 1 and 3 joined by slashes under argument 2. The first
            // test traces group-1, user-1 and device erp-1 into the value stored for the returned
            // access token.
            var profiles = new Fake<IIB24Profiles>()
                .On("AddToken", a => _tokens[(string)a[2]] = (string)a[0] + "/" + a[1] + "/" + a[3])
                .On("FindCredentials", a => a[0] != null && _tokens.ContainsKey((string)a[0]) ? credentials : null).Object;
            // LogIn with a single argument, or with the matching password as its second, yields
            // the facade. Any other password throws the invalid-credentials exception that the API
            // turns into a 401.
            var administrator = new Fake<IServiceAdministrator>()
                .On("get_Profiles", _ => profiles)
                .On("LogIn", a => a.Length == 1 || (string)a[1] == Password
                    ? Task.FromResult(facade)
                    : Task.FromException<IUserFacade>(new Dalnerix.SSO.Client.Exceptions.SSO.InvalidCredentialsException("wrong password"))).Object;

            var port = FreePort();
            // Starts OWIN self-hosting with the production Startup wired to the fake
            // administrator. The returned handle stops the server in Dispose.
            _server = WebApp.Start($"http://127.0.0.1:{port}/", builder => new Startup(administrator).Configuration(builder));
            _client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
        }

        public void Dispose()
        {
            _client.Dispose();
            _server.Dispose();
        }

        [Fact]
        public async Task Token_ForTheRightPassword_IsStoredForTheUsersDevice_AndOpensTheSchedules()
        {
            // The connection test is called without any token and still answers 200 with ok true.
            var test = await _client.GetAsync("connection-test");
            Assert.Equal(HttpStatusCode.OK, test.StatusCode);
            Assert.True((bool)JObject.Parse(await test.Content.ReadAsStringAsync())["ok"]);

            // The token request uses password-grant fields, and the response must name the bearer
            // token type.
            var token = JObject.Parse(await Post("token", new { username = "erp", password = Password, device = "erp-1", grant_Type = "password" }));
            var accessToken = (string)token["access_token"];
            Assert.Equal("bearer", (string)token["token_type"]);
            Assert.Equal("group-1/user-1/erp-1", _tokens[accessToken]);

            var request = new HttpRequestMessage(HttpMethod.Get, "backups/schedules?onlyPreDefinedSchedules=true");
            // The raw token goes in the header without a Bearer prefix.
            request.Headers.TryAddWithoutValidation("Authorization", accessToken);
            var schedules = JArray.Parse(await (await _client.SendAsync(request)).Content.ReadAsStringAsync());

            // Only the predefined schedule remains. Its tag is lower-cased to weekly, while its
            // name keeps the stored case.
            var weekly = Assert.Single(schedules);
            Assert.Equal("weekly", (string)weekly["scheduleTag"]);
            Assert.Equal("Weekly", (string)weekly["name"]);
        }

        [Fact]
        public async Task DatabaseTasks_AreListedByTheirIdOnTheServerWithTheirScheduleTag_AndAddedAsRequested()
        {
            var token = (string)JObject.Parse(await Post("token", new { username = "erp", password = Password, device = "erp-1" }))["access_token"];
            // Set on DefaultRequestHeaders, so every later request in this test carries the token,
            // including those sent through Post.
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token);

            // The listing maps the task's schedule id 7 to the weekly tag and reports its server
            // id 11 as databaseId.
            var task = Assert.Single(JArray.Parse(await (await _client.GetAsync("backups/database-tasks")).Content.ReadAsStringAsync()));
            Assert.Equal(11, (long)task["databaseId"]);
            Assert.Equal("Sales", (string)task["name"]);
            Assert.Equal("SQL01", (string)task["server"]);
            Assert.Equal("weekly", (string)task["scheduleTag"]);

            // The tag often matches no configured schedule and is still passed through unchanged.
            // The API answers with the add handler's 12 as backupId.
            var added = JObject.Parse(await Post("backups/database-tasks", new { databaseName = "Stock", serverName = "SQL01", login = "sa", password = "pw", scheduleTag = "often", encryption = true, maxBackupsOnServer = 5 }));
            Assert.Equal(12, (long)added["backupId"]);
            var request = Assert.Single(_added);
            Assert.Equal("Stock", request.DatabaseName);
            Assert.Equal("often", request.ScheduleTag);
            Assert.True(request.Encryption);
            // MaxBackupsOnServer is unsigned, hence 5u.
            Assert.Equal(5u, request.MaxBackupsOnServer);
        }

        [Fact]
        public async Task Status_GivesTheNewestBackupAndTheNextRun_AndAnUnknownDatabaseIsNotFound()
        {
            var token = (string)JObject.Parse(await Post("token", new { username = "erp", password = Password, device = "erp-1" }))["access_token"];
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token);

            // The id in the path reaches the status handler as its single argument and comes back
            // as backupId.
            var status = JObject.Parse(await (await _client.GetAsync("backups/database-tasks/11/status")).Content.ReadAsStringAsync());
            Assert.Equal(11, (long)status["backupId"]);
            Assert.Equal("Passed", (string)status["status"]);
            Assert.Equal("Success", (string)status["outcome"]);
            Assert.Equal(new DateTime(2026, 1, 1, 22, 0, 0), (DateTime)status["startTime"]);
            // endTime must be present as an explicit null rather than missing.
            Assert.Equal(JTokenType.Null, status["endTime"].Type);
            Assert.Equal(new DateTime(2026, 1, 2, 22, 0, 0), (DateTime)status["nextRunTime"]);
            Assert.Equal("weekly", (string)status["scheduleTag"]);

            // A lookup by server and database name reaches the failing branch of the status
            // handler.
            var unknown = await _client.GetAsync("backups/database-tasks/status?server=SQL01&database=Nothing");
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            // Bad-request bodies carry the code under lowercase code, while the 401 bodies below
            // use Code. JObject lookup is case-sensitive, so each assertion reads the casing its
            // response uses.
            Assert.Equal((int)ExceptionCode.DatabaseBackupNotFound, (int)JObject.Parse(await unknown.Content.ReadAsStringAsync())["code"]);
        }

        [Fact]
        public async Task AWrongPasswordOrAnUnknownToken_IsRefusedWithItsCode()
        {
            // Posted directly rather than through Post, because Post asserts a success status.
            var refused = await _client.PostAsync("token", Json(new { username = "erp", password = "wrong", device = "erp-1" }));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            Assert.Equal((int)ExceptionCode.InvalidCredentials, (int)JObject.Parse(await refused.Content.ReadAsStringAsync())["Code"]);

            var request = new HttpRequestMessage(HttpMethod.Get, "backups/schedules?onlyPreDefinedSchedules=true");
            request.Headers.TryAddWithoutValidation("Authorization", "no-such-token");
            var unknown = await _client.SendAsync(request);
            Assert.Equal(HttpStatusCode.Unauthorized, unknown.StatusCode);
            Assert.Equal((int)ExceptionCode.TokenNotFound, (int)JObject.Parse(await unknown.Content.ReadAsStringAsync())["Code"]);
            // Neither refusal stored a token.
            Assert.Empty(_tokens);
        }

        [Fact]
        public async Task ScheduleChange_OfATaskWithASystemDatabase_KeepsItASystemDatabase()
        {
            // A task holding one ordinary database and one flagged as system, known on the server
            // by 11 and 12.
            var task = new SynchDb.Models.MultiDbTask
            {
                Authentication = new SynchDb.Models.Auth { Type = AuthenticationType.WindowsNT }, Retention = new SynchDb.Models.DbRetention(),
                Scope = new SynchDb.Models.Scope { Type = ScopeType.SelectedDatabases },
                BackupTasks = new List<SynchDb.Models.BackupTasks>
                {
                    new SynchDb.Models.BackupTasks { DatabaseName = "Sales", BackupInfoIdOnServer = 11 },
                    new SynchDb.Models.BackupTasks { DatabaseName = "master", BackupInfoIdOnServer = 12, IsSystemDatabase = true }
                }
            };
            // The repository returns this one task with all its related data. The other
            // constructor arguments are null or unconfigured fakes.
            var repository = new Fake<SynchDb.DomainReposities.DatabaseBackup.IMultiDbTaskReadonlyRepository>()
                .On("GetTasksWithAllRelatedData", _ => Task.FromResult(new List<SynchDb.Models.MultiDbTask> { task }));
            var multiDbTasks = new Fake<MSSqlServerBackup.IMultiDbTaskService>();
            var service = new DatabaseBackupTasksServiceApiErp(new Fake<IScheduleService>().Object, null, repository.Object,
                new SynchDb.OneContextNoTransactionDbOptionsProvider(new Fake<SynchDb.IDbContextProvider>().Object), multiDbTasks.Object, null, null);

            // The schedule change is addressed by backup id 11, the ordinary database.
            await service.ChangeBackupTaskSchedule(new ChangeBackupTaskScheduleDTO { BackupId = 11, ScheduleTag = "weekly" });

            // Argument index 2 of the single UpdateMultiTask call is the update model. Its scope
            // must keep master in the system list instead of merging it into the ordinary names.
            var scope = ((ApiControllers.UpdateMultiDbTaskAPIModel)Assert.Single(multiDbTasks.CallsOf("UpdateMultiTask"))[2]).Scope;
            Assert.Equal(new[] { "Sales" }, scope.DatabaseNames);
            Assert.Equal(new[] { "master" }, scope.SystemDatabaseNames);
        }

        /// <summary>
        /// Posts the body as JSON and fails the test with the response text unless the status is a
        /// success.
        /// </summary>
        private async Task<string> Post(string path, object body)
        {
            var response = await _client.PostAsync(path, Json(body));
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            return text;
        }

        /// <summary>
        /// Serializes with Json.NET and sends it as UTF-8 application/json.
        /// </summary>
        private static StringContent Json(object body) =>
            new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        /// <summary>
        /// Binding to port 0 lets the OS pick a free port. The listener stops at once so the caller
        /// can bind that port. RemotingApiTests uses this too.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
