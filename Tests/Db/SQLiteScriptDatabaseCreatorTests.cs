/*
 * Checks SQLiteScriptDatabaseCreator.PrepareDatabase on a missing database file and on an existing
 * one, reading the results from the LocalDatabaseCreationHandle and from a direct count query. The
 * creating scripts run only when the file is new, and the handle records whether the file was
 * created and which version it holds.
 */
using System.Data.SQLite;
using System.IO;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using DbCommonTools;
using NLog;
using Xunit;

namespace Tests.Db
{
    // The local databases of the older helpers (crash recovery) are made and upgraded through
    // System.Data.SQLite: these runs also prove that its native SQLite.Interop loads under Mono.
    public class SQLiteScriptDatabaseCreatorTests
    {
        /// <summary>
        /// A random name in the temp folder keeps tests from sharing a file; the file itself isn't
        /// created here.
        /// </summary>
        private static string NewPath() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");

        /// <summary>
        /// Opens its own provider, so the count sees what remains after the creator's provider has
        /// been disposed.
        /// </summary>
        private static long Count(string path, string sql)
        {
            using (var provider = new SQLiteConnectionProvider(path))
            using (var helper = provider.GetConnectionHelper())
            using (var command = helper.Connection.CreateCommand())
            {
                command.CommandText = sql;
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void AMissingDatabaseIsCreatedByTheCreatingScriptsAtTheNewestVersion()
        {
            var path = NewPath();
            var handle = new LocalDatabaseCreationHandle(null, path);
            using (var provider = new SQLiteConnectionProvider(path))
            {
                var creator = new SQLiteScriptDatabaseCreator(provider, handle, LogManager.CreateNullLogger());
                // A new file is brought straight to this version by the creating scripts, and the
                // handle then reports PredictedDatabaseVersion 3.
                creator.MostCurrentDatabaseVersion = 3;
                creator.AddCreatingScript("CREATE TABLE Info (ID INTEGER PRIMARY KEY, Data BLOB); INSERT INTO Info (Data) VALUES (x'01');");
                creator.PrepareDatabase();
            }

            Assert.True(handle.CreatedFromBegining);
            Assert.Equal(3, handle.PredictedDatabaseVersion);
            // The script's INSERT ran as well, leaving one row.
            Assert.Equal(1, Count(path, "SELECT COUNT(*) FROM Info"));
        }

        [Fact]
        public void AnExistingDatabaseIsNotCreatedAgainAndAFailingCreatingScriptIsThrown()
        {
            var path = NewPath();
            SQLiteConnection.CreateFile(path);
            // The handle is given version 2 for the existing file, and PreparedDatabaseVersion is
            // expected to keep it.
            var handle = new LocalDatabaseCreationHandle(null, path, 2);
            using (var provider = new SQLiteConnectionProvider(path))
            {
                var creator = new SQLiteScriptDatabaseCreator(provider, handle, LogManager.CreateNullLogger());
                creator.AddCreatingScript("CREATE TABLE Info (ID INTEGER PRIMARY KEY)");
                creator.PrepareDatabase();
            }
            Assert.False(handle.CreatedFromBegining);
            Assert.Equal(2, handle.PreparedDatabaseVersion);
            // The existing file is left as it was: the creating script never ran, so no Info table
            // exists.
            Assert.Equal(0, Count(path, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'Info'"));

            File.Delete(path);
            using (var provider = new SQLiteConnectionProvider(path))
            {
                var creator = new SQLiteScriptDatabaseCreator(provider, new LocalDatabaseCreationHandle(null, path), LogManager.CreateNullLogger());
                // The second statement adds a column named ID, which the table already has, so
                // SQLite rejects it and PrepareDatabase lets the SQLiteException through.
                creator.AddCreatingScript("CREATE TABLE Info (ID INTEGER PRIMARY KEY); ALTER TABLE Info ADD COLUMN ID INTEGER;");
                Assert.Throws<SQLiteException>(() => creator.PrepareDatabase());
            }
        }
    }
}
