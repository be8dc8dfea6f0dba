/*
 * Brings the synch database to the newest schema, one caller at a time through a one-slot
 * semaphore. For an existing file it checks the version recorded in the profile configuration and
 * runs the numbered SQL scripts, then the numbered entity edits, above that version. It records
 * the highest step that succeeded, then applies pending Entity Framework migrations and then the
 * schedule migrator. For a missing file it builds the database through Entity Framework and
 * records the highest step number, so no numbered step runs on it later.
 */
using CoreStructure.Configuration;
using CoreStructure.HighLevelLogic.Schedules;
using Helpers;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    public class SyncDbMigrationManager : IMigrationManager
    {
        private readonly SynchEntitiesDbContext _synchEntitiesDbContext;
        private readonly ProfileConfiguration _profileConfiguration;
        private readonly string _synchDbConnectionString;
        private readonly string _synchDbFileSynchDbFilePath;
        private readonly ILogger _logger;
        private const int MIN_SUPPORTED_DB_VERSION = 10;
        /// <summary>
        /// One slot, so only one call of EnsureDatabaseExistInNewestVersion works at a time; the
        /// release sits in the finally block.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        public SyncDbMigrationManager(
            SynchEntitiesDbContext synchDbContext, 
            string profileConfigurationPath, 
            ILogger logger, 
            ILoggedUserContext userContext)
        {
            _synchEntitiesDbContext = synchDbContext;
            _synchDbFileSynchDbFilePath = synchDbContext.DbPath;
            _logger = logger;
            // Every SqlMigration opens its own connection with this string.
            _synchDbConnectionString = $"Data Source={synchDbContext.DbPath}";
            // The profile configuration holds SynchronizationDatabaseVersion, which is read to
            // choose the steps and written after they run.
            _profileConfiguration = ProfileConfiguration.Open(profileConfigurationPath, userContext.GetLogger());
        }

        /// <summary>
        /// Makes sure that synch database in the newest version.
        /// When there is no database then the new one is generated in the newest version.
        /// When current database version is lower than the newest one then it is getting updated with proper migration script.
        /// </summary>
        /// <returns>A Task.</returns>
        public async Task EnsureDatabaseExistInNewestVersion(IScheduleMigrator scheduleMigrator, CancellationToken cancellationToken)
        {
            try
            {
                await _lock.WaitAsync();
                if (File.Exists(_synchDbFileSynchDbFilePath))
                {
                    // Example: a recorded version of 9 stops here with an exception before any
                    // step runs.
                    if (_profileConfiguration.SynchronizationDatabaseVersion < MIN_SUPPORTED_DB_VERSION)
                    {
                        throw new Exception($"Current IBARD installation has " +
                            $"{_synchDbFileSynchDbFilePath} " +
                            $"database in version {_profileConfiguration.SynchronizationDatabaseVersion} " +
                            $"while minimal supported db version is {MIN_SUPPORTED_DB_VERSION}");
                    }

                    int startingDbVersion = _profileConfiguration.SynchronizationDatabaseVersion;
                    _logger.Info("{message}, {dbVersion}", "Started database migration", startingDbVersion);

                    // Both lists start after the recorded version, and the SQL list runs in full
                    // before the custom one. With version 12, scripts 13 to 23 all run before
                    // custom step 14.
                    int? maxSqlMigrationApplied = await ApplyMigrations(CreateSqlMigrations(), startingDbVersion + 1);
                    int? maxCustomMigrationApplied = await ApplyMigrations(CreateCustomMigrations(), startingDbVersion + 1);

                    // When no step lies above the recorded version, both results are null and the
                    // version is left as it is.
                    if (maxSqlMigrationApplied != null || maxCustomMigrationApplied != null)
                    {
                        _logger.Info("{message}, {sqlMigrationNumber}, {customMigrationNumber}", "New database migration settings", maxSqlMigrationApplied, maxCustomMigrationApplied);
                        // The recorded version is the highest step that succeeded. For example,
                        // starting at 12, with SQL steps up to 23 and custom steps 14, 19 and 21
                        // all succeeding, it records 23. A failed step is logged and rethrown, so
                        // no version is recorded past it.
                        int maxMigrationApplied =  Math.Max(maxSqlMigrationApplied ?? -1, maxCustomMigrationApplied ?? -1); 
                        // The version is written right after the numbered steps, before the Entity
                        // Framework migrations run.
                        _profileConfiguration.SynchronizationDatabaseVersion = maxMigrationApplied;
                    }

                    // Pending migrations are those the context defines but the database has not
                    // yet applied.
                    var pendingMigrations = _synchEntitiesDbContext.Database.GetPendingMigrations().ToList();
                    if (pendingMigrations.Any())
                    {
                        var migrator = _synchEntitiesDbContext.Database.GetService<IMigrator>();
                        foreach (var targetMigration in pendingMigrations)
                        {
                            // The initial migration is never applied to an existing file by this
                            // loop.
                            if (targetMigration.Equals("20191021130705_InitialCreate"))
                                continue;

                            // A failing SQLite migration is logged, and the loop goes on with the
                            // next one; any other failure is logged and rethrown.
                            try
                            {
                                // Migrate with a target name brings the schema to that migration.
                                migrator.Migrate(targetMigration);
                            }
                            catch (SqliteException ex)
                            {
                                _logger.Error(ex, $"{{message}} {{exception}}", $"migration error", ex);
                            }
                            catch(Exception ex)
                            {
                                _logger.Error(ex, $"{{message}} {{exception}}", $"migration error", ex);
                                throw;
                            }
                        }

                        // The schedule migrator runs only when Entity Framework migrations were
                        // pending, and only after them.
                        await scheduleMigrator.Migrate(cancellationToken);
                    }
                }
                else
                {
                    _logger.Info("{message}", "Before initializing synch db");
                    // The static flag on the context is set just before the schema is created and
                    // is not cleared here.
                    SynchEntitiesDbContext.invokeInitialEfMigration = true;
                    _synchEntitiesDbContext.Database.Migrate();
                    // With the lists below this records 23, the larger of the highest custom
                    // number (21) and the highest script number (23).
                    _profileConfiguration.SynchronizationDatabaseVersion = GetMaxMigrationNumber();
                    _logger.Info("{message}", "SyncDb initialized successfully");
                }
            } finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Script numbers leave gaps at 14, 19 and 21, which the custom steps use. A new list is
        /// built on each call.
        /// </summary>
        private List<AbstractMigration> CreateSqlMigrations() => new List<AbstractMigration>
                {
                        new SqlMigration(10, SynchDbMigrationScripts.upgradingToVersion10, _synchDbConnectionString),
                        new SqlMigration(11, SynchDbMigrationScripts.upgradingToVersion11, _synchDbConnectionString),
                        new SqlMigration(12, SynchDbMigrationScripts.upgradingToVersion12, _synchDbConnectionString),
                        new SqlMigration(13, SynchDbMigrationScripts.upgradingToVersion13, _synchDbConnectionString),
                        new SqlMigration(15, SynchDbMigrationScripts.upgradingToVersion15, _synchDbConnectionString),
                        new SqlMigration(16, SynchDbMigrationScripts.upgradingToVersion16, _synchDbConnectionString),
                        new SqlMigration(17, SynchDbMigrationScripts.upgradingToVersion17, _synchDbConnectionString),
                        new SqlMigration(18, SynchDbMigrationScripts.upgradingToVersion18, _synchDbConnectionString),
                        new SqlMigration(20, SynchDbMigrationScripts.upgradingToVersion20, _synchDbConnectionString),
                        new SqlMigration(22, SynchDbMigrationScripts.upgradingToVersion22, _synchDbConnectionString),
                        new SqlMigration(23, SynchDbMigrationScripts.upgradingToVersion23, _synchDbConnectionString),
                };

        /// <summary>
        /// Each entry shares the manager's context, so their edits and saves go through the same
        /// change tracker.
        /// </summary>
        private List<CustomMigration> CreateCustomMigrations() => new List<CustomMigration>
                {
                        new CustomMigration14(14, _synchEntitiesDbContext),
                        new CustomMigration19(19,_synchEntitiesDbContext,_synchDbFileSynchDbFilePath),
                        new CustomMigration19(21,_synchEntitiesDbContext,_synchDbFileSynchDbFilePath),
                };

        /// <summary>
        /// Builds both lists only to read their numbers.
        /// </summary>
        private int GetMaxMigrationNumber()
        {
            return Math.Max(CreateCustomMigrations().Max(m=>m.MigrationNumber), CreateSqlMigrations().Max(m=>m.MigrationNumber));
        }

        /// <summary>
        /// Runs each step numbered at or above minimalMigrationNumber, in ascending order. It
        /// returns the highest step that succeeded, or null when none ran. A failing step is
        /// logged and rethrown.
        /// </summary>
        private async Task<int?> ApplyMigrations(IEnumerable<AbstractMigration> migrations, int minimalMigrationNumber)
        {
            int? maxAppliedMigration = null;
            // Sorting makes the list order irrelevant, and because the numbers ascend, the last
            // success is also the maximum.
            foreach (var migration in migrations.OrderBy(m => m.MigrationNumber))
            {
                // Example: with a minimal number of 13, step 12 is skipped and step 13 runs.
                if (migration.MigrationNumber < minimalMigrationNumber)//skip already applied
                    continue;

                try
                {
                    _logger.Info("{message}, {migrationNumber}", "Before applying migration", migration.MigrationNumber);
                    await migration.Execute();
                    _logger.Info("{message}, {migrationNumber}", "Migration Number applied successfully", migration.MigrationNumber);

                    // Set only after Execute returns, so a step that throws never counts as
                    // applied.
                    maxAppliedMigration = migration.MigrationNumber;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex,
                        "{message}, {migrationNumber}, {minimalMigrationNumber}", "Error during migration", migration.MigrationNumber, minimalMigrationNumber);
                    throw;
                }
            }

            return maxAppliedMigration;
        }
    }
}
