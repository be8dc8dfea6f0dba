/*
 * SQL text constants for PostgreSQL catalog queries.
 */
namespace PostgreSQLBackup.Services.Constants
{
    public static class PostgreSQLQueriesProvider
    {
        /// <summary>
        /// Counts tables and views outside pg_catalog and information_schema, so 0 means no user
        /// tables or views exist.
        /// </summary>
        public const string CheckIsZeroDbQuery = @"
                SELECT COUNT(*) AS UserObjectCount
                FROM pg_catalog.pg_class c
                JOIN pg_catalog.pg_namespace n ON c.relnamespace = n.oid
                WHERE n.nspname NOT IN ('pg_catalog', 'information_schema')  -- schematy systemowe
                  AND c.relkind IN ('r', 'v')  -- tabele ('r') i widoki ('v')";
    }
}
