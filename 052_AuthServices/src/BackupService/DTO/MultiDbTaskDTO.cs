/*
 * Describes a backup task that can cover several regular and system databases on one server. It is
 * either built empty for the caller to fill in, or lifted from a single DatabaseTaskDTO.
 * CreateAddMultiDbTaskAPIModel later turns it into the request sent to the multi-database task
 * service.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using System;
using System.Collections.Generic;

namespace AuthServices.BackupService.DTO
{
    public class MultiDbTaskDTO
    {
        /// <summary>
        /// Wraps the one database into a one-element DatabaseNames list and starts with an empty
        /// system list. Name and Description stay null, so the request builder derives the name
        /// from server and database.
        /// </summary>
        public MultiDbTaskDTO(DatabaseTaskDTO databaseTask)
        {
            DatabaseNames = new List<string> { databaseTask.DatabaseName };
            SystemDatabaseNames = new List<string>();
            ServerName = databaseTask.ServerName;
            Login = databaseTask.Login;
            Password = databaseTask.Password;
            ScheduleTag = databaseTask.ScheduleTag;
            Encryption = databaseTask.Encryption;
            Compression = databaseTask.Compression;
            MaxIncrementalBackups = databaseTask.MaxIncrementalBackups;
            MaxBackupsOnServer = databaseTask.MaxBackupsOnServer;
            AuthenticationType = databaseTask.AuthenticationType;
        }

        public MultiDbTaskDTO()
        {
        }

        /// <summary>
        /// When null, the request name becomes ServerName, a space and the first database name.
        /// </summary>
        public string Name { get; set; }
        public string? Description { get; set; }
        public List<string> DatabaseNames { get; set; }
        public List<string> SystemDatabaseNames { get; set; }
        public String ServerName { get; set; }
        public String Login { get; set; }
        public String Password { get; set; }
        public String ScheduleTag { get; set; }
        public Boolean Encryption { get; set; }
        public Boolean Compression { get; set; }
        public UInt32 MaxIncrementalBackups { get; set; }
        public UInt32 MaxBackupsOnServer { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
    }
}
