/*
 * Opens a connection with the given string, reads the names in master's sysdatabases other than
 * the four system databases, and returns them in reader order.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup
{
	internal class DatabaseInfoProvider : IDatabaseInfoProvider
	{
		private const string GetDbNamesQuery = "SELECT [name] FROM [master].[dbo].[sysdatabases] WHERE [name] not in ('master', 'tempdb', 'model', 'msdb') ";

		public async Task<List<string>> GetDatabaseNames(string connectionString, CancellationToken cancellationToken)
		{
			var databaseNames = new List<string>();

			using (var conn = new SqlConnection(connectionString))
			{
				await conn.OpenAsync(cancellationToken);

				using (var cmd = new SqlCommand(GetDbNamesQuery, conn))
				{
					using (var reader = await cmd.ExecuteReaderAsync(CommandBehavior.Default, cancellationToken))
					{
						// When there are no rows the loop is skipped and an empty list is
						// returned, not null.
						if (reader.HasRows)
						{
							while (await reader.ReadAsync(cancellationToken))
							{
								databaseNames.Add(reader.GetString(0));
							}
						}
					}
				}
			}

			return databaseNames;
		}
	}
}
