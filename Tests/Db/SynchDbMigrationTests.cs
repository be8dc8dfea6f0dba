using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Helpers;
using CoreStructure.Configuration;
using CoreStructure.HighLevelLogic.Schedules;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using NLog;
using SynchDb;
using SynchDb.Migrations;
using Xunit;

namespace Tests.Db
{
    // A signed-in user as the local database's classes see one: its logger only.
    internal class DbTestUser : ILoggedUserContext
    {
        public string LoggedUserDirectory { get; set; }
        public string DatabaseDumpTemporaryDir => null;
        public string LogFileName => null;
        public string ProfileDirPath => null;
        public string ProfileConfigurationFilePath => null;
        public string UserTransferLogsDir => null;
        public string SynchronizationDatabaseFilePath => null;
        public string SQLServerBackupFilePath => null;
        public string TransferTaskListHistoryFilePath => null;
        public string CryptingStoreKeyFilePath => null;
        public string ProfileHash { get; set; }
        public string SSOUserHash => null;
        public string SystemLogin => null;
        public string Email => null;
        public string ProfileSyncPath => null;
        public string GroupHash { get; set; }
        public long AccountId { get; set; }
        public long UserId { get; set; }
        public string AccountHash { get; set; }
        public string UserSid { get; set; }
        public string WorkflowDatabasePath => null;
        public string ArchivedLogFileName => null;
        public bool IsPinChangeEnabled { get; set; }
        public CancellationTokenSource UserAuthToken { get; } = new CancellationTokenSource();
        public void CreateProfileDirectories(string profileDirName) { }
        public ILogger GetLogger() => LogManager.CreateNullLogger();
    }

    // The local database (synch.dat) is created and brought forward by the migration manager at sign-in.
    public class SynchDbMigrationTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "synchdb-" + Guid.NewGuid().ToString("N"));
        private string DbPath => Path.Combine(_folder, "synch.dat");
        private string ProfilePath => Path.Combine(_folder, "profile.config");

        public SynchDbMigrationTests() => Directory.CreateDirectory(_folder);

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private class CountingScheduleMigrator : IScheduleMigrator
        {
            public int Runs;
            public Task Migrate(CancellationToken cancellationToken) { Runs++; return Task.CompletedTask; }
        }

        private Task Ensure(IScheduleMigrator scheduleMigrator) =>
            new SyncDbMigrationManager(new SynchEntitiesDbContext(DbPath), ProfilePath, LogManager.CreateNullLogger(), new DbTestUser())
                .EnsureDatabaseExistInNewestVersion(scheduleMigrator, CancellationToken.None);

        // Every table and column of the model stands in the migrated database.
        internal static void AssertSchemaMatchesModel(SynchEntitiesDbContext context)
        {
            var connection = context.Database.GetDbConnection();
            context.Database.OpenConnection();
            var missing = new List<string>();
            foreach (var entity in context.Model.GetEntityTypes())
            {
                var table = entity.GetTableName();
                var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = $"PRAGMA table_info(\"{table}\")";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read()) columns.Add(reader.GetString(1));
                }
                missing.AddRange(entity.GetProperties().Select(p => p.GetColumnName()).Where(c => !columns.Contains(c)).Select(c => $"{table}.{c}"));
            }
            context.Database.CloseConnection();
            Assert.Empty(missing);
        }

        [Fact]
        public async Task AnEmptyDatabaseIsMigratedToTheLatestModel()
        {
            var scheduleMigrator = new CountingScheduleMigrator();
            await Ensure(scheduleMigrator);

            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                Assert.Empty(context.Database.GetPendingMigrations());
                AssertSchemaMatchesModel(context);
            }
            Assert.Equal(23, ProfileConfiguration.Open(ProfilePath, LogManager.CreateNullLogger()).SynchronizationDatabaseVersion);
            Assert.Equal(0, scheduleMigrator.Runs);
        }

        [Fact]
        public async Task AnExistingDatabaseIsMigratedForwardAndItsSchedulesAfterIt()
        {
            // A first sign-in creates the file (and marks the first migration as the one that builds it);
            // the file is then made anew as a release with file tasks left it.
            await Ensure(new CountingScheduleMigrator());
            File.Delete(DbPath);
            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                var all = context.Database.GetMigrations().ToList();
                context.GetService<IMigrator>().Migrate(all.First(m => m.EndsWith("_AddMultiFileTask")));
                Assert.NotEmpty(context.Database.GetPendingMigrations());
            }

            var scheduleMigrator = new CountingScheduleMigrator();
            await Ensure(scheduleMigrator);

            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                Assert.Empty(context.Database.GetPendingMigrations());
                AssertSchemaMatchesModel(context);
            }
            Assert.Equal(1, scheduleMigrator.Runs);
        }

        [Fact]
        public async Task ADatabaseOlderThanTheOldestSupportedVersionIsRefused()
        {
            File.WriteAllBytes(DbPath, new byte[0]);
            ProfileConfiguration.Open(ProfilePath, LogManager.CreateNullLogger()).SynchronizationDatabaseVersion = 9;
            await Assert.ThrowsAsync<Exception>(() => Ensure(new CountingScheduleMigrator()));
        }
    }
}
