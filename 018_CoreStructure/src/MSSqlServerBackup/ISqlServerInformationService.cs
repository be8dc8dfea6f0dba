/*
 * Lists SQL Server names and, asynchronously, the databases a DatabaseListRequest selects,
 * optionally with locking disabled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiControllers.Requests;

namespace CoreStructure.MSSqlServerBackup
{
    public interface ISqlServerInformationService
    {
        IList<string> GetServerNames();

        Task<SqlServerInformation> GetDatabases(DatabaseListRequest requestParams,
            bool disableLocking = false);
    }
}
