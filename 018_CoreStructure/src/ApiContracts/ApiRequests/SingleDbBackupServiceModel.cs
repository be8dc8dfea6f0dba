/*
 * Service-level description of one database backup: server and database names, the authentication
 * choice, compression, encryption, a remote id and an optional multi-db task id. The only
 * constructor sets LocalScheduleId, and it cannot change after that.
 */
using System;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class SingleDbBackupServiceModel
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        /// <summary>
        /// Unsigned, so a negative count cannot be stored.
        /// </summary>
        public uint MaxIncrementalBackups { get; set; }

        public class AuthenticationInfo
        {
            public FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType AuthenticationType { get; set; }

            public long? CredentialsId { get; set; }
        }

        public bool PackagesCompression { get; set; }

        public bool Encryption { get; set; }

        public long RemoteId { get; set; }

        public AuthenticationInfo Authentication { get; set; }

        public string DatabaseUserName { get; set; }

        public string DatabaseUserPassword { get; set; }

        public readonly long LocalScheduleId;

        public long? MultiDbTaskId { get; set; }

        public bool IsSystemDatabase { get; set; }

        /// <summary>
        /// Throws a plain Exception with no message on a blank ServerName or a blank DatabaseName,
        /// checking the server first. No other member is checked.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(ServerName))
            {
                throw new Exception();
            }

            if (string.IsNullOrWhiteSpace(DatabaseName))
            {
                throw new Exception();
            }
        }

        public SingleDbBackupServiceModel(long scheduleId)
        {
            LocalScheduleId = scheduleId;
        }
    }
}
