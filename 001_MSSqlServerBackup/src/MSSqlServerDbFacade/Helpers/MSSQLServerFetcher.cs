/*
 * Starts server discovery on a thread-pool task and returns at once without waiting. The result is
 * only logged, and an exception from GetMSSQLServers stays inside the unobserved task.
 */
using System.Threading.Tasks;
using Helpers;
using Helpers.Logging;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Helpers
{
    public static class MSSQLServerFetcher
    {
        public static void FetchMsSQLServerNames(IMSSQLServerProvider serverProvider)
        {
            Task.Run(() => {
                AppLoggerWrapper.Info("Start fetching MSSQL Servers");
                var candidatedServers = serverProvider.GetMSSQLServers();
                AppLoggerWrapper.Info("Finished fetching MSSQL Servers: " + candidatedServers.JoinAsString("; "));
            });
        }
    }
}
