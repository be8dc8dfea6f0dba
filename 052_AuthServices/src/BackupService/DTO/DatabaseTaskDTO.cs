/*
 * Describes one database to back up: server and credentials, schedule tag, encryption and
 * compression flags, and retention limits. The MultiDbTaskDTO constructor copies it field by field
 * into a single-database task.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace AuthServices.BackupService.DTO
{
    public class DatabaseTaskDTO
    {
        public string DatabaseName { get; set; }
        public string ServerName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ScheduleTag { get; set; }
        public bool Encryption { get; set; }
        public bool Compression { get; set; }
        public uint MaxIncrementalBackups { get; set; }
        public uint MaxBackupsOnServer { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
    }
}
