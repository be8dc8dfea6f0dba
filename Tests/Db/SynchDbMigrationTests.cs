/*
 * Checks the local database's migration through LocalDatabase.Migrate: a new file reaches the
 * latest EF Core model, an older file is moved forward with its schedules migrated after it, one
 * data migration rewrites file paths, and a file recorded as too old is refused. Each test gets
 * its own LocalDatabase and reads its file and profile paths through DbPath and ProfilePath. The
 * schema check compares the model's columns with what SQLite reports, so a migration that leaves a
 * column out fails and names it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.Configuration;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using NLog;
using SynchDb;
using SynchDb.Models;
using Xunit;

namespace Tests.Db
{
    // The local database (synch.dat) is created and brought forward by the migration manager at sign-in.
    public class SynchDbMigrationTests : IDisposable
    {
        /// <summary>
        /// A new one for each test, since xUnit creates a class instance per test.
        /// </summary>
        private readonly LocalDatabase _db = new LocalDatabase();
        private string DbPath => _db.DbPath;
        private string ProfilePath => _db.ProfilePath;

        public void Dispose() => _db.Dispose();

        /// <summary>
        /// The migrator counts how often the schedule migration runs; the tests expect 0 for a new
        /// file and 1 for an older one.
        /// </summary>
        private Task Ensure(LocalDatabase.CountingScheduleMigrator scheduleMigrator) => _db.Migrate(scheduleMigrator);

        // Every table and column of the model stands in the migrated database.
        private static void AssertSchemaMatchesModel(SynchEntitiesDbContext context)
        {
            var connection = context.Database.GetDbConnection();
            // The connection is opened through EF Core so the raw commands below run on it.
            context.Database.OpenConnection();
            var missing = new List<string>();
            foreach (var entity in context.Model.GetEntityTypes())
            {
                var table = entity.GetTableName();
                // Case-insensitive, matching how SQLite compares column names.
                var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var command = connection.CreateCommand())
                {
                    // Column 1 of each table_info row holds the column's name.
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
            var scheduleMigrator = new LocalDatabase.CountingScheduleMigrator();
            await Ensure(scheduleMigrator);

            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                // Nothing is pending, so every migration in the assembly has been applied.
                Assert.Empty(context.Database.GetPendingMigrations());
                AssertSchemaMatchesModel(context);
            }
            // Migration records version 23 in the profile, and a new file needs no schedule
            // migration.
            Assert.Equal(23, ProfileConfiguration.Open(ProfilePath, LogManager.CreateNullLogger()).SynchronizationDatabaseVersion);
            Assert.Equal(0, scheduleMigrator.Runs);
        }

        [Fact]
        public async Task AnExistingDatabaseIsMigratedForwardAndItsSchedulesAfterIt()
        {
            // A first sign-in creates the file (and marks the first migration as the one that builds it);
            // the file is then made anew as a release with file tasks left it.
            await Ensure(new LocalDatabase.CountingScheduleMigrator());
            // Deleting the file and migrating only up to the migration whose name ends in
            // _AddMultiFileTask leaves a file with later migrations pending.
            File.Delete(DbPath);
            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                var all = context.Database.GetMigrations().ToList();
                context.GetService<IMigrator>().Migrate(all.First(m => m.EndsWith("_AddMultiFileTask")));
                Assert.NotEmpty(context.Database.GetPendingMigrations());
            }

            var scheduleMigrator = new LocalDatabase.CountingScheduleMigrator();
            // Bringing that file forward also runs the schedule migration, once.
            await Ensure(scheduleMigrator);

            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                Assert.Empty(context.Database.GetPendingMigrations());
                AssertSchemaMatchesModel(context);
            }
            Assert.Equal(1, scheduleMigrator.Runs);
        }

        [Fact]
        public async Task MovingTheTwoWayRootToTheSyncFolder_LeavesTheFilesOfAOneWayRootWithTheSyncNameInItsPath()
        {
            await Ensure(new LocalDatabase.CountingScheduleMigrator());
            using (var context = new SynchEntitiesDbContext(DbPath))
            {
                // A two-way root, and a one-way root whose local path contains the same folder
                // words.
                context.RootNodes.Add(new RootNode { LocalPath = @"C:\Users\u\IBARD Sync", RemotePath = "IBARD://?udir/sync", TwoWaySync = true });
                context.RootNodes.Add(new RootNode { LocalPath = @"D:\IBARD Sync old", RemotePath = "IBARD://?udir/old" });
                context.Files.Add(new IbardFile { LocalPath = @"C:\Users\u\IBARD Sync\a.txt", RemotePath = "IBARD://?udir/sync/a.txt", Status = "S" });
                context.Files.Add(new IbardFile { LocalPath = @"D:\IBARD Sync old\b.txt", RemotePath = "IBARD://?udir/old/b.txt", Status = "S" });
                context.SaveChanges();

                // Migration21 is found by name and called through reflection with its version, the
                // context and a database path inside a profile folder; Execute returns a Task.
                var migration = typeof(SynchEntitiesDbContext).Assembly.GetType("SynchDb.Migrations.Migration21");
                await (Task)migration.GetMethod("Execute").Invoke(Activator.CreateInstance(migration, 21, context, @"C:\Users\u\AppData\IBARD\Profiles\p\synch.dat"), null);
                // The two-way root's file moves to the Sync folder next to Profiles, two levels
                // above the folder holding synch.dat, while the one-way root's file keeps its
                // path. Sorting puts C: before D:.
                Assert.Equal(new[] { @"C:\Users\u\AppData\IBARD\Sync\a.txt", @"D:\IBARD Sync old\b.txt" }, context.Files.Select(f => f.LocalPath).OrderBy(p => p));
            }
        }

        [Fact]
        public async Task ADatabaseOlderThanTheOldestSupportedVersionIsRefused()
        {
            // An empty file, together with profile version 9.
            File.WriteAllBytes(DbPath, new byte[0]);
            ProfileConfiguration.Open(ProfilePath, LogManager.CreateNullLogger()).SynchronizationDatabaseVersion = 9;
            // ThrowsAsync requires the thrown type to be exactly Exception, not a subclass.
            await Assert.ThrowsAsync<Exception>(() => Ensure(new LocalDatabase.CountingScheduleMigrator()));
        }
    }
}
