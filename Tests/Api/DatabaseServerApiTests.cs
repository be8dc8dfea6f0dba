/*
 * Integration tests of the PostgreSQL get-server-information endpoint against the loopback
 * PostgreSQL server. The real ServerInformationService and PostgresServerInformationService run
 * the queries, and the other dependencies are empty fakes. A fake task store reports only
 * "postgres" as already backed up. One test checks the listed databases and their lock marks. The
 * other checks that a wrong password comes back as 401 with an invalid-authentication error.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.MultiDatabaseBackup;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.Services;
using NLog;
using PostgreSQLBackup.Services;
using SynchDb.DomainReposities.DatabaseBackup;
using Tests.DbBackup;
using Unity;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// PostgreSQL server information through the API, with 001's ServerInformationService
    /// and 017's provider asking the loopback server; the local task store is a double that names
    /// the databases already backed up.
    /// </summary>
    public class DatabaseServerApiTests
    {
        /// <summary>
        /// The service is registered under "ServerInformationService", so it becomes the facade
        /// property of that name, and a fake ITaskMapper is added to the user's container.
        /// </summary>
        private static ApiHost Api()
        {
            var logger = LogManager.CreateNullLogger();
            var backedUp = new Fake<IMultiDbTaskReadonlyRepository>()
                .On("GetDatabasesBackedUpForServer", a => Task.FromResult(new HashSet<string> { "postgres" }));
            var service = new ServerInformationService(new Fake<IServerInformationProvider>().Object,
                new PostgresServerInformationService(logger), new Fake<ISQLServerInfo>().Object, logger,
                new Fake<IServiceLevelLockManager>().Object, new Fake<IDbOptionsProvider>().Object, backedUp.Object,
                new Fake<IMSSQLServerProvider>().Object);
            return new ApiHost(new Dictionary<string, object> { ["ServerInformationService"] = service },
                c => c.RegisterInstance(new Fake<ITaskMapper>().Object));
        }

        /// <summary>
        /// Request body for the endpoint; only the password differs between the two tests.
        /// </summary>
        private static object Request(string password) => new
        {
            server = new { dbmsType = "sqlServer", address = LoopbackPostgres.Host, port = LoopbackPostgres.Port },
            authentication = new { type = "postgres", login = LoopbackPostgres.User, password }
        };

        [Fact]
        public void PostgresServerInformation_ListsTheServersDatabasesAndMarksTheBackedUpOnes()
        {
            // A fresh database gives a name that the fake store does not list; the finally block
            // drops it even when an assertion fails.
            var database = LoopbackPostgres.CreateDatabase("api_info");
            try
            {
                using (var api = Api())
                {
                    var token = api.SignIn(ApiHost.RightAlt);

                    var response = api.Send(HttpMethod.Post, "/api/backup/database-backup/postgres/get-server-information",
                        Request(LoopbackPostgres.Password), token);

                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    var body = response.Content.ReadAsStringAsync().Result;
                    // The check matches exact JSON text, so the property order and camel casing of
                    // the serializer's output are part of what is tested.
                    Assert.Contains("{\"name\":\"" + database + "\",\"isLocked\":false,\"isSystemDatabase\":false}", body);
                    // postgres is marked locked only because the fake store lists it as backed up.
                    Assert.Contains("{\"name\":\"postgres\",\"isLocked\":true,\"isSystemDatabase\":false}", body);
                }
            }
            finally
            {
                LoopbackPostgres.DropDatabase(database);
            }
        }

        [Fact]
        public void PostgresServerInformation_WithAWrongPassword_IsAnsweredAsInvalidAuthentication()
        {
            using (var api = Api())
            {
                var token = api.SignIn(ApiHost.RightAlt);

                var response = api.Send(HttpMethod.Post, "/api/backup/database-backup/postgres/get-server-information",
                    Request("wrong-password"), token);

                // A failed database login is answered with 401, and the body names both the
                // connection error and its invalid-authentication kind.
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.Contains("connectionError", body);
                Assert.Contains("invalidAuthentication", body);
            }
        }
    }
}
