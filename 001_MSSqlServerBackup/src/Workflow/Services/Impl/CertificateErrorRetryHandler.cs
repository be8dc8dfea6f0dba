/*
 * Runs an action against an SMO Server connected for the given task. If the action fails with an
 * exception whose InnerException is a SqlException that the checker marks as a connection target
 * or certificate error, it reconnects with forced encryption and runs the action once more. The
 * two overloads differ only in whether a result is returned. Failures of any other kind, and any
 * failure on the second attempt, propagate to the caller.
 */
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.BackupConfiguration;
using System;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public static class CertificateErrorRetryHandler
    {
        public static async Task<T> ExecuteWithRetry<T>(Func<Server, Task<T>> action, IServerConnector serverConnector, DatabaseBackupTask cymevelBackupTask)
        {
            var server = serverConnector.ConnectToServer(cymevelBackupTask);
            try
            {
                return await action(server);
            }
            catch (Exception ex) when (SqlExceptionChecker.IsSqlConnectionTargetOrCertificateError(ex.InnerException as SqlException))
            {
                // There is only one retry, and the action starts over from the beginning, so its
                // work must tolerate being repeated.
                server = serverConnector.RetryServerConnectionForceEncryption(cymevelBackupTask);
                return await action(server);
            }
        }

        public static async Task ExecuteWithRetry(Func<Server, Task> action, IServerConnector serverConnector, DatabaseBackupTask cymevelBackupTask)
        {
            var server = serverConnector.ConnectToServer(cymevelBackupTask);
            try
            {
                await action(server);
            }
            catch (Exception ex) when (SqlExceptionChecker.IsSqlConnectionTargetOrCertificateError(ex.InnerException as SqlException))
            {
                server = serverConnector.RetryServerConnectionForceEncryption(cymevelBackupTask);
                await action(server);
            }
        }
    }
}
