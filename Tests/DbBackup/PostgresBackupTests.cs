/*
 * Integration tests against a Postgres server on the loopback address. The server information
 * service is checked on a newly created database, then with a bad password and a port with no
 * server behind it. The exception mapper is given pg_dump and pg_restore error text. A test that
 * creates a database drops it in a finally block, so reruns start clean.
 */
using System;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.PostgreSQLBackup.Exceptions;
using MSSqlServerBackup.Exceptions;
using NLog;
using PostgreSQLBackup.Helpers;
using PostgreSQLBackup.Services;
using Xunit;

namespace Tests.DbBackup
{
    public class PostgresBackupTests
    {
        private static readonly ILogger Logger = LogManager.CreateNullLogger();

        [Fact]
        public async Task ServerInformation_ListsTheServersDatabasesAndTellsWhetherOneExists()
        {
            // CreateDatabase returns the name it created, and the assertions look for that name in
            // the server's list.
            var database = LoopbackPostgres.CreateDatabase("dbbackup_info");
            try
            {
                var service = new PostgresServerInformationService(Logger);
                var token = CancellationToken.None;

                var names = await service.GetDatabaseNames(LoopbackPostgres.Host, LoopbackPostgres.Port,
                    LoopbackPostgres.User, LoopbackPostgres.Password, token);

                // The list must hold the new database and the default postgres database, but not
                // the template1 template.
                Assert.Contains(database, names);
                Assert.Contains("postgres", names);
                Assert.DoesNotContain("template1", names);
                Assert.True(await service.IsDatabaseExist(LoopbackPostgres.Host, LoopbackPostgres.Port,
                    LoopbackPostgres.User, LoopbackPostgres.Password, database, token));
                // A suffixed name that was never created checks the negative case of the same
                // lookup.
                Assert.False(await service.IsDatabaseExist(LoopbackPostgres.Host, LoopbackPostgres.Port,
                    LoopbackPostgres.User, LoopbackPostgres.Password, database + "_missing", token));
                // Only the major version is checked, at 9 or above, so the test holds across
                // server releases.
                Assert.True((await service.GetServerVersion(LoopbackPostgres.Host, LoopbackPostgres.Port,
                    LoopbackPostgres.User, LoopbackPostgres.Password, token)).Major >= 9);
            }
            finally
            {
                LoopbackPostgres.DropDatabase(database);
            }
        }

        [Fact]
        public async Task ServerInformation_WrongPasswordAndClosedPort_AreTranslated()
        {
            var service = new PostgresServerInformationService(Logger);

            // A wrong password must surface as InvalidCredentialException, and port 1 with nothing
            // listening must surface as PostgresServerConnectionException.
            await Assert.ThrowsAsync<InvalidCredentialException>(() => service.GetDatabaseNames(
                LoopbackPostgres.Host, LoopbackPostgres.Port, LoopbackPostgres.User, "wrong-password", CancellationToken.None));
            await Assert.ThrowsAsync<PostgresServerConnectionException>(() => service.GetServerVersion(
                LoopbackPostgres.Host, 1, LoopbackPostgres.User, LoopbackPostgres.Password, CancellationToken.None));
        }

        [Fact]
        public void ExceptionMapper_TurnsToolErrorsIntoTheirExceptions()
        {
            var mapper = new PostgresExceptionMapper();

            // The trailing CRLF shows that line endings in the tool output must not stop the
            // match.
            Assert.Throws<ServerDoesNotSupportSslException>(() => mapper.MapExceptionForPgDump(
                "pg_dump: error: connection to server at \"db\" failed: server does not support SSL, but SSL was required\r\n"));
            Assert.Throws<PostgresServerConnectionException>(() => mapper.MapExceptionForPgRestore(
                "pg_restore: error: connection to server at \"db\" failed: Connection refused"));
            Assert.Throws<NoBackupPermissionException>(() => mapper.MapExceptionForPgDump(
                "pg_dump: error: query failed: ERROR:  permission denied for table accounts"));

            // The mapper reads both versions from the detail line, 16.2 for the server and 15.4
            // for pg_dump, and carries them on the exception.
            var mismatch = Assert.Throws<PostgresServerVersionNotSupportedException>(() => mapper.MapExceptionForPgDump(
                "pg_dump: error: aborting because of server version mismatch\npg_dump: detail: server version: 16.2; pg_dump version: 15.4"));
            Assert.Equal("16.2", mismatch.ServerVersion);
            Assert.Equal("15.4", mismatch.PgDumpVersion);

            // Assert.Throws matches the exact type, so unrecognised text must give a plain
            // Exception, not a subclass, with the whole tool output as its message.
            var unknown = Assert.Throws<Exception>(() => mapper.MapExceptionForPgDump("pg_dump: error: out of memory"));
            Assert.Equal("pg_dump: error: out of memory", unknown.Message);
        }
    }
}
