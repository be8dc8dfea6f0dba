/*
 * Settable paths to the pg_dump, psql and pg_restore executables.
 */
namespace CoreStructure.PostgreSQLBackup.Helpers
{
    public interface IPostgresPaths
    {
        string PgDumpPath { get; set; }
        string PSQLPath { get; set; }
        string PgRestorePath { get; set; }
    }
}
