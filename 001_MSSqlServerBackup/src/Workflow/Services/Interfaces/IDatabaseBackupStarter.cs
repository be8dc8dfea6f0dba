using CoreStructure.MultiDatabaseBacup;
using SynchDb;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IDatabaseBackupStarter
{
    /// <summary>
    /// Starts one database backup with its occurrence identity, options and process key.
    /// </summary>
    Task BackupDatabase(MultiDbTaskAdditionalBackupData additionalBackupData, long backupRemoteId, long remoteParentFolderId, MultiDbTaskOccurrenceIdentity multiDbBackupOccurrenceLocalId, CoreStructure.TaskScheduler.DBBackupOptions backupOptions, string backupProcessKey);
    Task<bool> IsDatabaseBackupPerformed(long backupRemoteId);
    /// <summary>
    /// Set that backup with <paramref name="backupRemoteID"/> will not be now executed and already finished.
    /// </summary>
    /// <param name="backupRemoteID">Remote identifier of database backup</param>
    void MarkAsFinished(long backupRemoteID);

    /// <summary>
    /// Starts of background job that will start database backups.
    /// </summary>
    Task StartService();
}
