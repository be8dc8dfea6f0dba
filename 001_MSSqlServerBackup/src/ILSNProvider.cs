/*
 * Declares lookups of three LSN values for a backup file path on an SMO server: checkpoint,
 * database-backup and last, each returned as a decimal.
 */
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup
{
    public interface ILSNProvider
    {
        decimal GetCheckpointLsn(string filePath, Server server);
        decimal GetDatabaseBackupLsn(string filePath, Server server);
        decimal GetLastLsn(string dataPathToFile, Server server);
    }
}
