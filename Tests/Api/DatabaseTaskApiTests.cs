/*
 * Drives the multi-database task endpoints through ApiHost, with a faked IMultiDbTaskService
 * registered under the key "MultiDbTaskService". Each test checks what the controller handed to
 * the service and what the HTTP answer carries. The first test captures the model the controller
 * builds, then throws DatabaseAlreadyBackedUpException from the fake so the answer shows how that
 * refusal is translated. The second feeds a prepared task list back through GET and checks its
 * JSON. Both sign in with ApiHost.RightAlt before sending, so their requests pass authorization.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using MSSqlServerBackup;
using MSSqlServerBackup.MultiDatabaseBackup;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// Through MultiDbBackupCUController: the route decides the kind of server, and the
    /// operations filter answers the task service's refusals.
    /// </summary>
    public class DatabaseTaskApiTests
    {
        [Fact]
        public void PostgresTaskRoute_SendsAPostgresTask_AndAnAlreadyBackedUpDatabaseIsAnsweredAsLocked()
        {
            // Stays null until the fake runs, so the assertions on sent also prove that the
            // controller called AddMultiTask.
            AddMultiDbTaskAPIModel sent = null;
            var service = new Fake<IMultiDbTaskService>().On("AddMultiTask", a =>
            {
                sent = (AddMultiDbTaskAPIModel)a[0];
                // Throwing after the capture lets one request check both the built model and the
                // error answer. The exception carries the sent server address and the database
                // name, which is why the address is expected in the body.
                throw new DatabaseAlreadyBackedUpException(sent.Server.Address, "sales");
            });
            using (var api = new ApiHost(new Dictionary<string, object> { ["MultiDbTaskService"] = service.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                // The body asks for dbmsType sqlServer and windows authentication, yet the model
                // must come out as DbmsType.Postgres and AuthenticationType.Postgres. So the route
                // segment, not the body, decides the server and authentication kind.
                var response = api.Send(HttpMethod.Post, "/api/backup/database-backup/postgres/tasks", new
                {
                    name = "nightly",
                    server = new { dbmsType = "sqlServer", address = "db.example.test", port = 5432 },
                    authentication = new { type = "windows" },
                    scope = new { type = "selectedDatabases", databaseNames = new[] { "sales" } }
                }, token);

                Assert.Equal(DbmsType.Postgres, sent.Server.DbmsType);
                Assert.Equal(AuthenticationType.Postgres, sent.Authentication.Type);
                // A database that is already backed up is answered as BadRequest, not as a server
                // error. The body must name both an itemAlreadyExists code and a databaseLocked
                // reason.
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.Contains("itemAlreadyExists", body);
                Assert.Contains("databaseLocked", body);
                Assert.Contains("db.example.test", body);
            }
        }

        [Fact]
        public void TaskList_ReportsAnActivatedTaskAsActive()
        {
            // Active = true is the value the list must report. The other members are given empty
            // but non-null values.
            var task = new MultiDbTask
            {
                Active = true, Name = "nightly", BackupTasks = new List<BackupTasks>(), Schedules = new NewSchedule(),
                Scope = new Scope { Type = ScopeType.SelectedDatabases }, Retention = new DbRetention(),
                Authentication = new SynchDb.Models.Auth { Type = AuthenticationType.WindowsNT }, ServerInfoSqlServer = new ServerInfoSqlServer { Name = "sql01" }
            };
            // The fake returns an already completed Task, so the controller's wait ends at once.
            // The two nulls passed to MultiDbTaskInformation are left as they are.
            var service = new Fake<IMultiDbTaskService>().On("GetMultiDbTasksRO", a => Task.FromResult(
                new List<MultiDbTaskInformation> { new MultiDbTaskInformation(new MultiDbTaskReadModel(task), null, null) }));
            using (var api = new ApiHost(new Dictionary<string, object> { ["MultiDbTaskService"] = service.Object }))
            {
                var response = api.Send(HttpMethod.Get, "/api/backup/tasks", token: api.SignIn(ApiHost.RightAlt));

                var body = response.Content.ReadAsStringAsync().Result;
                Assert.Contains("nightly", body);
                // Matches the camelCase property with no whitespace, so this check depends on the
                // host's JSON formatting.
                Assert.Contains("\"active\":true", body);
            }
        }
    }
}
