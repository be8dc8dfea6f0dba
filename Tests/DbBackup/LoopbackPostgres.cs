using System;
using Npgsql;

namespace Tests.DbBackup
{
    /// <summary>
    /// The PostgreSQL server that .ci/run starts on this machine, and the role the tests log in as
    /// (DBBACKUP_PG_* variables, defaults as .ci/run sets them).
    /// </summary>
    internal static class LoopbackPostgres
    {
        public static string Host => Setting("DBBACKUP_PG_HOST", "localhost");
        public static int Port => int.Parse(Setting("DBBACKUP_PG_PORT", "5432"));
        public static string User => Setting("DBBACKUP_PG_USER", "dbbackup");
        public static string Password => Setting("DBBACKUP_PG_PASSWORD", "dbbackup");
        /// <summary>Folder of this machine's pg_dump, pg_restore and psql.</summary>
        public static string ToolsFolder => Setting("DBBACKUP_PG_BIN", "/usr/lib/postgresql/15/bin");

        private static string Setting(string name, string fallback) =>
            Environment.GetEnvironmentVariable(name) ?? fallback;

        public static void Execute(string database, string sql) => Scalar(database, sql);

        public static object Scalar(string database, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = Host, Port = Port, Username = User, Password = Password, Database = database, Pooling = false
            };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        /// <summary>Creates an empty database with a unique name and returns the name.</summary>
        public static string CreateDatabase(string prefix)
        {
            var name = prefix + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Execute("postgres", $"CREATE DATABASE \"{name}\"");
            return name;
        }

        /// <summary>
        /// An autovacuum worker still in the database makes FORCE fail for a role that may not end
        /// it; the drop is tried again once the worker has left.
        /// </summary>
        public static void DropDatabase(string name)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    Execute("postgres", $"DROP DATABASE IF EXISTS \"{name}\" WITH (FORCE)");
                    return;
                }
                catch (PostgresException e) when (e.SqlState == "42501" && attempt < 20)
                {
                    System.Threading.Thread.Sleep(250);
                }
            }
        }
    }
}
