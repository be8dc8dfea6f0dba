/*
 * Declares a check that a named database exists on a connected SMO server, using a name provider
 * and returning an SMO database object.
 */
using Microsoft.SqlServer.Management.Smo;
using System.Threading;
using System.Threading.Tasks;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup
{
    public interface IDatabaseProvider
    {
        Task<Database> ValidateDatabaseNamesExistenceOnServer(Server server, string databaseName,
            IDatabaseInfoProvider databaseInfoProvider, CancellationToken cancellationToken);
    }
}
