/*
 * Request body for a single-database backup task, copied field by field into DatabaseTaskDTO by
 * ToDto.
 */
using AuthServices.BackupService.DTO;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace ApiErp.Requests
{
    public class DatabaseTaskRequestRequest : IDatabaseTaskRequest
    {
        public string DatabaseName { get; set; }
        public string ServerName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ScheduleTag { get; set; }

        public bool Encryption { get; set; }
        public bool Compression { get; set; }
        /// <summary>
        /// Both limits are unsigned, so they cannot hold negative counts.
        /// </summary>
        public uint MaxIncrementalBackups { get; set; }
        public uint MaxBackupsOnServer { get; set; }
        public AuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// No validation or defaulting happens here: null strings, including a missing password,
        /// pass into the DTO as null, unlike MultiDbTaskRequest, which replaces null lists.
        /// </summary>
        public DatabaseTaskDTO ToDto()
        {
            return new DatabaseTaskDTO
            {
                DatabaseName = this.DatabaseName,
                ServerName = this.ServerName,
                Login = this.Login,
                Password = this.Password,
                ScheduleTag = this.ScheduleTag,
                Encryption = this.Encryption,
                Compression = this.Compression,
                MaxIncrementalBackups = this.MaxIncrementalBackups,
                MaxBackupsOnServer = this.MaxBackupsOnServer,
                AuthenticationType = this.AuthenticationType
            };
        }
    }
}
