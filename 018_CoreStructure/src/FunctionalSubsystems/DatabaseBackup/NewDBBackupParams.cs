/*
 * Holds immutable settings for a new database backup: the server and its login mode and
 * credentials, the remote target path, the schedule, the limits on full and incremental backups
 * kept, compression and encryption flags, and an optional stored-credentials id. Every value is
 * set once in the constructor.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    [Serializable]
    public class NewDBBackupParams : IDbBackupParams
    {
        public string ServerName { get; private set; }
        /// <summary>
        /// Both retention limits are unsigned, so they cannot be negative.
        /// </summary>
        public uint MaxBackupsOnServer { get; private set; }
        public AuthenticationType AuthenticationType { get;  private set; }
        public string Login { get; private set; }
        public string Password { get; private set; }
        public IBardVisualRemotePath RemotePath { get; private set; }
        public long ScheduleId { get; private set; }
        public uint MaxIncrementalBackups { get; private set; }
        public bool PackagesCompression { get; private set; }
        public bool Encryption { get; private set; }
        public long? CredentialsId { get; private set; }

        /// <summary>
        /// The passwordAuthentication argument is stored as Password. CredentialsId may be null
        /// when no stored credentials are referenced.
        /// </summary>
        public NewDBBackupParams(string serverName, uint maxBackupsOnServer, AuthenticationType authenticationType, string login, string passwordAuthentication, IBardVisualRemotePath remotePath, long scheduleId, uint maxIncrementalBackups, bool packagesCompression, bool encryption, long? credentialsId)
        {
            ServerName = serverName;
            MaxBackupsOnServer = maxBackupsOnServer;
            AuthenticationType = authenticationType;
            Login = login;
            Password = passwordAuthentication;
            RemotePath = remotePath;
            ScheduleId = scheduleId;
            MaxIncrementalBackups = maxIncrementalBackups;
            PackagesCompression = packagesCompression;
            Encryption = encryption;
            CredentialsId = credentialsId;
        }
    }
}
