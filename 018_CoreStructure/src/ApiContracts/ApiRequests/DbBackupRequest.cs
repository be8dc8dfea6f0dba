/*
 * Describes a database backup task received over the API, and Validate checks it before use. The
 * checks run in a fixed order and the first failure throws, so a caller learns of only one problem
 * at a time. Only the ScheduleId failure carries a message; the others throw a bare Exception.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using System;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class DbBackupRequest
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }

        public AuthenticationType AuthenticationType { get; set; }

        public uint MaxIncrementalBackups { get; set; }

        public bool PackagesCompression { get; set; }

        public bool Encryption { get; set; }

        public string DatabaseUserName { get; set; }

        public string DatabaseUserPassword { get; set; }

        public long? ScheduleId { get; set; }

        public long RemoteId { get; set; }

        /// <summary>
        /// Neither MaxIncrementalBackups nor RemoteId is checked here, and AuthenticationType
        /// values other than WindowsNT and SqlServer skip the credential rules.
        /// </summary>
        public void Validate()
        {
            if (String.IsNullOrWhiteSpace(ServerName))
            {
                throw new Exception();
            }

            if (String.IsNullOrWhiteSpace(DatabaseName))
            {
                throw new Exception();
            }

            // Under Windows authentication the request must carry no credentials, so a user name
            // of " " passes while "sa" throws.
            if (AuthenticationType == AuthenticationType.WindowsNT)
            {
                if (!String.IsNullOrWhiteSpace(DatabaseUserName) || !String.IsNullOrWhiteSpace(DatabaseUserPassword))
                {
                    throw new Exception();
                }
            }

            // SQL Server authentication needs both a user name and a password that are not blank.
            if (AuthenticationType == AuthenticationType.SqlServer)
            {
                if (String.IsNullOrWhiteSpace(DatabaseUserName) || String.IsNullOrWhiteSpace(DatabaseUserPassword))
                {
                    throw new Exception();
                }
            }

            // This runs last, so a request with a blank server name and no schedule reports the
            // server name first.
            if (!ScheduleId.HasValue)
            {
                throw new Exception("Invalid database backup task data");
            }

        }
    }
}
