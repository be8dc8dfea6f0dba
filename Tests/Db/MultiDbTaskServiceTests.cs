using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.Communication;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler.Enums;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using HighLevel.Managers;
using MSSqlServerBackup;
using Schedules.Schedules;
using SynchDb;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Schedules;
using Tests.Api;
using Unity;
using Xunit;
using CoreScheduleType = CoreStructure.TaskScheduler.ScheduleType;

namespace Tests.Db
{
    /// <summary>
    /// Job 3: a multi-database task created through the task service is stored in the local
    /// database with what the cloud answered; the cloud and the services a creation does not reach
    /// are doubles.
    /// </summary>
    public class MultiDbTaskServiceTests : IDisposable
    {
        private readonly LocalDatabase _db = new LocalDatabase();
        private readonly IUnityContainer _container;

        public MultiDbTaskServiceTests()
        {
            _db.Migrate(new LocalDatabase.CountingScheduleMigrator()).GetAwaiter().GetResult();
            _container = _db.Container();
        }

        public void Dispose()
        {
            _container.Dispose();
            _db.Dispose();
        }

        private readonly Guid _scheduleApiId = Guid.NewGuid();
        private readonly Guid _taskApiId = Guid.NewGuid();
        private readonly List<AddMultiDbTaskAPIModel> _sentToCloud = new List<AddMultiDbTaskAPIModel>();
        private Func<object[], object> _cloudRemoval = a => Task.CompletedTask;

        private IDbAccessOptions Options() => _container.Resolve<IDbOptionsProvider>().CreateOptions();

        // The task service as the user's container builds it, with the cloud's answers given here.
        private MultiDbTaskService Service()
        {
            _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, _scheduleApiId, CoreScheduleType.Normal, NewScheduleType.PostgresSchedule, Options());
            _container.RegisterInstance(new Fake<IBackupTasksClient>().On("AddMultiDbTask", a =>
            {
                _sentToCloud.Add((AddMultiDbTaskAPIModel)a[0]);
                return Task.FromResult(new BackupTasksAddMultiDbTaskResponse { Id = _taskApiId, Databases = new Dictionary<long, string> { [11] = "ledger" } });
            }).On("RemoveBackupTasks", a => _cloudRemoval(a)).Object);
            _container.RegisterInstance(new Fake<IScheduleHelper>().On("RecreateScheduleIfDeleted", a => ((Delegate)a[0]).DynamicInvoke()).Object);
            _container.RegisterType<ISingleDbBackupService, DatabaseBackupManager>();
            _container.RegisterTaskManagementComponents();
            FakeWhatIsNotRegistered(typeof(DatabaseBackupManager), typeof(RemoteDatabaseTaskActions), typeof(MultiDbTaskService));
            return _container.Resolve<MultiDbTaskService>();
        }

        [Fact]
        public async Task AddMultiTask_StoresThePostgresTaskWithItsServerSettingsAndLogin_AndRefusesASecondOfTheSameName()
        {
            var service = Service();

            var localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);

            var stored = await _container.Resolve<IMultiDbTaskReadonlyRepository>().GetTaskWithAllRelatedData(Options(), _taskApiId);
            Assert.Equal(localId, stored.Id);
            Assert.Equal("Accounting", stored.Name);
            Assert.Equal(5432, stored.ServerInfoPostgres.Port);
            Assert.Null(stored.ServerInfoSqlServerId);
            Assert.NotNull(stored.PostgresConfig);
            var ledger = Assert.Single(stored.BackupTasks);
            Assert.Equal("ledger", ledger.DatabaseName);
            Assert.Equal(11, ledger.BackupInfoIdOnServer);
            // The login is kept in the credentials store, not in the task.
            var credentials = (OrdinaryCredentials)_container.Resolve<ICredentialsStore>().TryFindCredentials((int)stored.CredentialsId.Value);
            Assert.Equal("backup", credentials.User);
            Assert.Equal("secret", credentials.Password);

            await Assert.ThrowsAsync<TaskNameAlreadyExistsException>(() => service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None));
            Assert.Single(_sentToCloud);
        }

        [Fact]
        public async Task DeleteMultiTask_RemovesTheTaskInTheCloudAndLocally_AndOneTheCloudNoLongerHasIsReportedAfterItsLocalRemoval()
        {
            var service = Service();
            var tasks = _container.Resolve<IMultiDbTaskReadonlyRepository>();
            var removedInCloud = new List<Guid>();
            _cloudRemoval = a => { removedInCloud.AddRange((List<Guid>)a[0]); return Task.CompletedTask; };
            var localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);

            await service.DeleteMultiTask(localId, CancellationToken.None);

            Assert.Equal(_taskApiId, Assert.Single(removedInCloud));
            Assert.Null(await tasks.GetTask(Options(), _taskApiId));

            localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);
            _cloudRemoval = a => throw new BackendCommunicationException("uid", new Uri("http://127.0.0.1/"), System.Net.Http.HttpMethod.Delete, null, null, System.Net.HttpStatusCode.NotFound);

            await Assert.ThrowsAsync<MultiDbTaskNotFoundException>(() => service.DeleteMultiTask(localId, CancellationToken.None));
            Assert.Null(await tasks.GetTask(Options(), _taskApiId));
        }

        private static AddMultiDbTaskAPIModel Request(Guid scheduleApiId) => new AddMultiDbTaskAPIModel
        {
            Name = "Accounting",
            Server = new ServerInfo { DbmsType = DbmsType.Postgres, Address = "127.0.0.1", Port = 5432 },
            Authentication = new AuthAPIModel { Type = AuthenticationType.Postgres, Login = "backup", Password = "secret" },
            Scope = new ScopeAPIModel { Type = ScopeType.SelectedDatabases, AutomaticallyAddNewDatabases = false, DatabaseNames = new List<string> { "ledger" } },
            Retention = new RetentionApiModel { Type = RetentionType.NumberOfBackups, NumberOfBackups = 7 },
            ScheduleSettings = new ScheduleAPIModel(scheduleApiId),
            PostgresConfig = new PostgresConfigApiModel(),
        };

        // The services a creation does not reach: each interface that the container cannot give
        // gets an empty double.
        private void FakeWhatIsNotRegistered(params Type[] types)
        {
            foreach (var parameter in types.SelectMany(t => t.GetConstructors().Single().GetParameters()))
            {
                var type = parameter.ParameterType;
                if (type.IsInterface && !_container.IsRegistered(type))
                    _container.RegisterInstance(type, (object)((dynamic)Activator.CreateInstance(typeof(Fake<>).MakeGenericType(type))).Object);
            }
        }
    }
}
