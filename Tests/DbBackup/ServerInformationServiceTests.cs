/*
 * Checks that the server information service lists a Postgres server's databases and flags those
 * already covered by a backup task. Two databases are created on the loopback server, and an
 * in-memory repository registers one of them as backed up. The listing must mark only that one,
 * pass the request's server through unchanged and leave out system databases. Both databases are
 * dropped in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using MSSqlServerBackup.ControllerSynchronization;
using MSSqlServerBackup.Services;
using NLog;
using PostgreSQLBackup.Services;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;
using Xunit;

namespace Tests.DbBackup
{
    public class ServerInformationServiceTests
    {
        /// <summary>The local database's answer: the databases of the server that a task backs up already.</summary>
        private class TasksOnServer : IMultiDbTaskReadonlyRepository, IDbOptionsProvider
        {
            /// <summary>
            /// Names returned as already backed up. The test fills this through a collection
            /// initializer, which adds to this set rather than replacing it.
            /// </summary>
            public HashSet<string> BackedUp = new HashSet<string>();
            /// <summary>
            /// The server the service asked about, kept so the test can check that it is the
            /// request's own instance.
            /// </summary>
            public ServerInfo AskedFor;

            /// <summary>
            /// Ignores the options and the excluded task id and returns the same set on every call.
            /// </summary>
            public Task<HashSet<string>> GetDatabasesBackedUpForServer(IDbAccessOptions options, ServerInfo server, Guid? excludeTaskId = null, CancellationToken cancellationToken = default)
            {
                AskedFor = server;
                return Task.FromResult(BackedUp);
            }

            /// <summary>
            /// The query above ignores its options, so null is enough here; the same object serves
            /// both interfaces.
            /// </summary>
            public IDbAccessOptions CreateOptions() => null;
            /// <summary>
            /// The remaining members throw NotSupportedException, so the test passes only if the
            /// listing never reaches them.
            /// </summary>
            public Task<MultiDbTask> GetTask(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, long localId, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<List<MultiDbTask>> GetTasks(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<List<MultiDbTask>> GetTasksWithAllRelatedData(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public List<MultiDbTask> GetMultiDbTasksByServerName(string serverName, IDbAccessOptions context = null) => throw new NotSupportedException();
            public MultiDbTask GetMultiDbTaskByBackupTaskRemoteId(long backupTaskRemoteId, IDbAccessOptions context = null) => throw new NotSupportedException();
            public bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null) => throw new NotSupportedException();
            public Task<MultiDbTask> GetTaskByNameAsync(string taskName, IDbAccessOptions createOptions = null) => throw new NotSupportedException();
        }

        [Fact]
        public async Task PostgresServer_ListsItsDatabasesAndMarksThoseATaskBacksUp()
        {
            var backedUp = LoopbackPostgres.CreateDatabase("dbbackup_task");
            var free = LoopbackPostgres.CreateDatabase("dbbackup_free");
            try
            {
                var tasks = new TasksOnServer { BackedUp = { backedUp } };
                var logger = LogManager.CreateNullLogger();
                // The same TasksOnServer object is passed as both the readonly repository and the
                // options provider; the nulls are collaborators this test does not supply.
                var service = new ServerInformationService(null, new PostgresServerInformationService(logger), null, logger,
                    new DummyServiceLevelLockManager(), tasks, tasks, null);
                var request = new DatabaseListRequest
                {
                    Server = new ServerInfo { DbmsType = DbmsType.Postgres, Address = LoopbackPostgres.Host, Port = LoopbackPostgres.Port },
                    Authentication = new AuthAPIModel { Type = AuthenticationType.Postgres, Login = LoopbackPostgres.User, Password = LoopbackPostgres.Password }
                };

                // The response's Databases list is what the assertions inspect.
                var databases = (await service.GetDatabases(request)).Databases;

                // Assert.Same requires the service to pass on the request's ServerInfo object
                // itself, not a copy.
                Assert.Same(request.Server, tasks.AskedFor);
                // Single also fails if a name appears twice, so each created database must be
                // listed exactly once.
                Assert.True(databases.Single(d => d.Name == backedUp).HasBackupTask);
                Assert.False(databases.Single(d => d.Name == free).HasBackupTask);
                // The listing must contain no entry flagged as a system database.
                Assert.DoesNotContain(databases, d => d.IsSystemDatabase);
            }
            finally
            {
                LoopbackPostgres.DropDatabase(backedUp);
                LoopbackPostgres.DropDatabase(free);
            }
        }
    }
}
