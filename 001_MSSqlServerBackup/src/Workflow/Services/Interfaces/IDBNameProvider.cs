/*
 * Derives a database's remote path from a backup's information data.
 */
using CoreStructure.MultiDatabaseBackup.Models;
using GarraNia.Paths;

namespace MSSqlServerBackup.Workflow.Services.Interfaces
{
    public interface IDBNameProvider
    {
        IBardVisualRemotePath GetDatabaseRemotePath(BackupInformationData backupData);
    }
}
