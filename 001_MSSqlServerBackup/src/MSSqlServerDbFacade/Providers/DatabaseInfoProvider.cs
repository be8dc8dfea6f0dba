/*
 * Lists the database names on a SQL Server, leaving out tempdb, by querying
 * master.dbo.sysdatabases over a connection string that is normalised first. The caller's token is
 * passed to opening the connection, to running the query and to each row read.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.Management.Common;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Providers
{
    internal class DatabaseInfoProvider : IDatabaseInfoProvider
    {
        private const string GetDbNamesQuery = "SELECT [name] FROM [master].[dbo].[sysdatabases] WHERE [name] not in ('tempdb') ";

        public async Task<List<string>> GetDatabaseNames(string connectionString, CancellationToken cancellationToken)
        {
            // Rewrites spaced keyword forms before SqlConnection parses the string; e.g. "Trust
            // Server Certificate=True" becomes "TrustServerCertificate=True".
            connectionString = EnsureCorrectConnectionString(connectionString);

            var databaseNames = new List<string>();
            using(var conn = new SqlConnection(connectionString))
            {
                await TaskWithCancellationTokenRunner.RunTaskWithCancellationToken(conn.OpenAsync(cancellationToken), cancellationToken);

                // Throws ConnectionFailureException if the connection has not reached Open after
                // the awaited open.
                if(conn.State != ConnectionState.Open)
                {
                    throw new ConnectionFailureException("Connection to server was not opened correctly.");
                }
                using (var cmd = new SqlCommand(GetDbNamesQuery, conn))
                {
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync(cancellationToken))
                    {
                        // A query with no rows yields an empty list, not null.
                        if(reader.HasRows)
                        {
                            while(await reader.ReadAsync(cancellationToken))
                            {
                                databaseNames.Add(reader.GetString(0));
                            }
                        }
                    }
                }
            }

            return databaseNames;
        }

        private string EnsureCorrectConnectionString(string connectionString)
        {
            connectionString = FixConnectionStringParameter(connectionString, "Multiple Active Result Sets", "MultipleActiveResultSets");
            connectionString = FixConnectionStringParameter(connectionString, "Trust Server Certificate", "TrustServerCertificate");
            return connectionString;
        }

        /// <summary>
        /// Replace is ordinal and case-sensitive and rewrites every occurrence anywhere in the
        /// string. A lower-case "trust server certificate" is therefore left unchanged.
        /// </summary>
        private string FixConnectionStringParameter(string connectionString, string wrongParameter, string correctParameter)
        {
            if (connectionString.Contains(wrongParameter))
            {
                connectionString = connectionString.Replace(wrongParameter, correctParameter);
            }
            return connectionString;
        }
    }
}
