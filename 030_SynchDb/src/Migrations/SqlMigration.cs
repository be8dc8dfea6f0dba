/*
 * Runs one stored SQL script against the SQLite file in a fresh connection, which is closed when
 * the step ends.
 */
using Microsoft.Data.Sqlite;
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    internal class SqlMigration : AbstractMigration
    {
        private readonly string _sqlScript;
        private readonly string _dbConnectionString;

        internal SqlMigration(int migrationNumber, string sqlScript, string dbConnectionString) : base(migrationNumber)
        {
            this._sqlScript = sqlScript;
            this._dbConnectionString = dbConnectionString;
        }

        public override async Task Execute()
        {
            using (SqliteConnection connection = new SqliteConnection(_dbConnectionString))
            {
                connection.Open();
                // The whole script is sent as one command text and no result is read.
                // Microsoft.Data.Sqlite runs each statement in it in turn.
                using (SqliteCommand command = new SqliteCommand(_sqlScript, connection))
                    await command.ExecuteNonQueryAsync();
            }
        }
    }
}
