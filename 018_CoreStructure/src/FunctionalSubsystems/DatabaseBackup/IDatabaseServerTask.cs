/*
 * Backup task for a whole database server. It holds the server authentication, a target remote
 * path, backup and update schedule ids, an update filter id, credentials, and limits on
 * incremental backups and on backups kept on the server, plus the AutoAddDBs flag.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
     public interface IDatabaseServerTask : IBackupTask
    {
         long BackupTaskId { get; }
        string Server { get; set; }
        AuthenticationType AuthenticationType { get; set; }
        string Login { get; set; }
        string Password { get; set; }
        IBardVisualRemotePath TargetRemotePath { get; set; }
        long ScheduleId { get; set; }
        long UpdateScheduleId { get; set; }
        long UpdateFilterId { get; set; }
        long? CredentialsId { get; set; }
        uint MaxIncrementalBackupsAmount { get; set; }
        uint MaxBackupsOnServer { get; set; }
        bool AutoAddDBs { get; set; }
    }
}
