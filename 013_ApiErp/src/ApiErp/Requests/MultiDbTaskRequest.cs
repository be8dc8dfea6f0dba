/*
 * Request body for a backup task covering several user and system databases on one server; ToDto
 * copies it into MultiDbTaskDTO.
 */
using System.Collections.Generic;
using AuthServices.BackupService.DTO;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace ApiErp.Requests
{
    public class MultiDbTaskRequest
    {
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Either list may be null when the JSON omits it; ToDto turns that into an empty list.
        /// </summary>
        public List<string> DatabaseNames { get; set; }
        public List<string> SystemDatabaseNames { get; set; }

        public string ServerName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ScheduleTag { get; set; }

        public bool Encryption { get; set; }
        public bool Compression { get; set; }
        public uint MaxIncrementalBackups { get; set; }
        public uint MaxBackupsOnServer { get; set; }
        public AuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// Only the two lists get a default. A body without systemDatabaseNames yields an empty
        /// SystemDatabaseNames, while missing strings such as Password stay null and the limits
        /// stay 0.
        /// </summary>
        public MultiDbTaskDTO ToDto()
        {
            return new MultiDbTaskDTO()
            {
                Name = Name,
                Description = Description,
                DatabaseNames = DatabaseNames ?? new List<string>(),
                SystemDatabaseNames = SystemDatabaseNames ?? new List<string>(),
                ServerName = ServerName,
                Login = Login,
                Password = Password,
                ScheduleTag = ScheduleTag,
                Encryption = Encryption,
                Compression = Compression,
                MaxIncrementalBackups = MaxIncrementalBackups,
                MaxBackupsOnServer = MaxBackupsOnServer,
                AuthenticationType = AuthenticationType
            };
        }
    }
}
