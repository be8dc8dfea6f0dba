using System;
using System.IO;
using System.Linq;
using BackupManagement.SourceAccess;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.HighLevelLogic.Schedules;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using Helpers;
using HighLevel.Managers.ScheduleServices;
using Schedules.WindowsSchedules;
using NLog;
using SynchDb;
using SynchDb.Migrations;
using Unity;

namespace Tests.Db
{
    // A signed-in user's local database (synch.dat) in a folder of its own.
    internal sealed class LocalDatabase : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "synchdb-" + Guid.NewGuid().ToString("N"));
        public string DbPath => Path.Combine(_folder, "synch.dat");
        public string ProfilePath => Path.Combine(_folder, "profile.config");

        public LocalDatabase() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        public sealed class CountingScheduleMigrator : IScheduleMigrator
        {
            public int Runs;
            public Task Migrate(CancellationToken cancellationToken) { Runs++; return Task.CompletedTask; }
        }

        // As at sign-in: the migration manager creates the file, or brings an existing one forward.
        public Task Migrate(IScheduleMigrator scheduleMigrator) =>
            new SyncDbMigrationManager(new SynchEntitiesDbContext(DbPath), ProfilePath, LogManager.CreateNullLogger(), new User(DbPath))
                .EnsureDatabaseExistInNewestVersion(scheduleMigrator, CancellationToken.None);

        // The user's container as the agent's user facade registers the local database.
        public IUnityContainer Container()
        {
            var user = new User(DbPath);
            var container = new UnityContainer();
            container.RegisterInstance<ILoggedUserContext>(user);
            container.RegisterInstance<ILogger>(LogManager.CreateNullLogger());
            container.RegisterDatabaseProviders(user);
            container.RegisterLogProviders();
            // Two of the schedule components that the schedule repository asks for.
            container.RegisterType<IWindowsScheduleManager, WindowsScheduleManager>();
            container.RegisterType<IScheduleNamingService, ScheduleNamingService>();
            container.ConfigureDataAccessLayer();
            // As the security components register the credentials store, with a key of the test's own.
            container.RegisterInstance<ICredentialStoreEncryptionConfiguration>(new CredentialStoreEncryptionConfiguration(new byte[8], Enumerable.Range(1, 24).Select(i => (byte)i).ToArray()));
            container.RegisterSingleton<ICredentialsStore, CredentialsStore>();
            return container;
        }

        // What the local database's classes read of the signed-in user: the file and a logger.
        private sealed class User : UserContextDouble
        {
            public User(string dbPath)
            {
                SynchronizationDatabaseFilePath = dbPath;
                ProfileDirPath = null;
            }
        }
    }
}
