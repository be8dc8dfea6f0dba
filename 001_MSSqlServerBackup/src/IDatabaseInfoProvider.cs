/*
 * Declares an asynchronous, cancellable lookup of the database names reachable through a
 * connection string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup
{
    public interface IDatabaseInfoProvider
    {
        Task<List<string>> GetDatabaseNames(string connectionString, CancellationToken cancellationToken);
    }
}
