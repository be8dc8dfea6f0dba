/*
 * Checks a database name, ignoring case, against the names from IDatabaseInfoProvider and returns
 * the SMO Database from the server's collection. An absent name throws DatabaseNotFoundException
 * carrying the server and database names. With DatabaseInfoProvider, tempdb is never in the list,
 * so it always fails here.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Providers
{
    internal class DatabaseProvider : IDatabaseProvider
    {
        public async Task<Database> ValidateDatabaseNamesExistenceOnServer(Server server, string databaseName, IDatabaseInfoProvider databaseInfoProvider, CancellationToken cancellationToken)
        {
            var databaseNames = await databaseInfoProvider.GetDatabaseNames(server.ConnectionContext.ConnectionString, cancellationToken);

            if(!databaseNames.Any(name => name.Equals(databaseName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new DatabaseNotFoundException(server.Name, databaseName);
            }

            return server.Databases[databaseName];
        }
    }
}
