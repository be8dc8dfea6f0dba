/*
 * Holds T-SQL text for SQL Server: a count of user tables and views, a parameterised statement
 * that brings a database online, and a builder for an integrity check on a named database.
 */
namespace MSSqlServerBackup.Workflow.Services.Constants
{
    public static class SqlServerQueriesProvider
    {
        public const string CheckIsZeroDatabaseQuery = @"
                    SELECT COUNT(*) AS UserObjectCount
                    FROM sys.objects o
                    JOIN sys.schemas s ON o.schema_id = s.schema_id
                    WHERE s.name NOT IN ('sys', 'information_schema')
                      AND o.type IN ('U', 'V')";
        
        public const string SetDatabaseOnlineQuery = @"DECLARE @sql NVARCHAR(MAX) = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET ONLINE'; EXEC sp_executesql @sql;";
        
        
        public static string BuildDBCCCheckQuery(string databaseName)
        {
            // Single quotes are doubled, so a database named O'Brien appears as 'O''Brien' inside
            // the literal.
            return $"DBCC CHECKDB('{databaseName?.Replace("'", "''")}') WITH NO_INFOMSGS";
        }
    }
}
