/*
 * Holds the settings of one server-level backup task: server and login details, remote target
 * path, schedule and filter ids, backup limits, and compression and encryption flags. The main
 * constructor rejects a null server name or target path and stores the encryption flag as 1 or 0
 * in a long. The copy constructor reads that back as Encrypted == 1. CreateNewBackupTask builds a
 * not-yet-stored task with id -1 and the default schedule id for both schedules. LastBackupTime,
 * TemporaryLocalPath and RemoteId are never set by any constructor, so they keep their defaults
 * until assigned.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;

namespace MSSqlServerBackup.BackupConfiguration
{
    [Serializable]
    public class ServerBackupTask : IDatabaseServerTask, IBackupTask
    {
        /// <summary>
        /// Only code in the same assembly can change the id once the task is built.
        /// </summary>
        public long BackupTaskId { get; internal set; }
        public long ScheduleId { get; set; }

        public long UpdateScheduleId { get; set; }
        public long UpdateFilterId { get; set; }

        public String Server { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
        public String Login { get; set; }
        public String Password { get; set; }
        public IBardVisualRemotePath TargetRemotePath { get; set; }
        public String TemporaryLocalPath { get; set; }
        public DateTime? LastBackupTime { get; set; }
        public uint MaxIncrementalBackupsAmount { get; set; }
        public uint MaxBackupsOnServer { get; set; }
        public long? RemoteId { get; set; }
        public bool Compression { get; set; }
        /// <summary>
        /// Encryption flag kept as a number: the constructor writes 1 for true and 0 for false.
        /// </summary>
        public long Encrypted { get; set; }
        /// <summary>
        /// Always the server name; it has no storage of its own.
        /// </summary>
        public String Name { get { return Server; } }
        public long? CredentialsId { get; set; }

        /// <summary>
        /// Double dispatch: the visitor's ServerBackupTask overload decides the result.
        /// </summary>
        public bool Accept(BackupTaskVisitor visitor)
        {
            return visitor.Visit(this);
        }

        // For Server Backup
        public bool AutoAddDBs { get; set; }

        /// <summary>
        /// Marks a task that has not been stored yet; AddNewTask in DatabaseBackupConfiguration
        /// passes 0 instead.
        /// </summary>
        const long NoIdValue = -1;

        internal ServerBackupTask(long id, string serverName, AuthenticationType authenticationType, string login, 
            string password, long scheduleId, IBardVisualRemotePath targetPathOnIBard, uint maxIncrementalBackupsAmount,bool compression, bool encryption, 
            bool autoAddDatabases, long updateScheduleId, long updateFilterId, uint maxBackups, long? credentialsId)
        {
            // Only these two arguments are checked; login, password and credentials may be null.
            if (serverName == null)
                throw new ArgumentException("Null value: serverName");
            if (targetPathOnIBard == null)
                throw new ArgumentException("Null value: targetPathOnIBard");

            BackupTaskId = id;
            Login = login;
            Password = password;
            ScheduleId = scheduleId;
            Server = serverName;
            TargetRemotePath = targetPathOnIBard;
            AuthenticationType = authenticationType;
            MaxIncrementalBackupsAmount = maxIncrementalBackupsAmount;
            Compression = compression;
            // For example, encryption true stores Encrypted = 1, and false stores 0.
            Encrypted = encryption ? 1 : 0;
            AutoAddDBs = autoAddDatabases;
            UpdateScheduleId = updateScheduleId;
            UpdateFilterId = updateFilterId;
            MaxBackupsOnServer = maxBackups;
            CredentialsId = credentialsId;
        }

        /// <summary>
        /// Copies the fields the main constructor takes, so LastBackupTime, TemporaryLocalPath and
        /// RemoteId are not copied. Any Encrypted value other than 1, such as 2, becomes false.
        /// </summary>
        internal ServerBackupTask(IDatabaseServerTask task) : 
            this(task.BackupTaskId, task.Server, task.AuthenticationType, task.Login, task.Password, task.ScheduleId,
                 task.TargetRemotePath, task.MaxIncrementalBackupsAmount, task.Compression, task.Encrypted == 1, 
                 task.AutoAddDBs, task.UpdateScheduleId, task.UpdateFilterId, task.MaxBackupsOnServer, task.CredentialsId)
        { }

        /// <summary>
        /// The caller's filterId becomes UpdateFilterId, and both ScheduleId and UpdateScheduleId
        /// get DBBackupScheduleData.DefaultId.
        /// </summary>
        public static IDatabaseServerTask CreateNewBackupTask(string serverName, AuthenticationType authenticationType,
            string login, string password, IBardVisualRemotePath targetPathOnIBard, uint maxIncrementalBackups, bool compression, bool encryption,
            bool autoAddDatabases, uint maxBackups, long? credentialsId, long filterId)
        {
            return new ServerBackupTask(NoIdValue, serverName, authenticationType, login, 
                password, DBBackupScheduleData.DefaultId, targetPathOnIBard, maxIncrementalBackups, compression, encryption, 
                autoAddDatabases, DBBackupScheduleData.DefaultId, filterId, maxBackups, credentialsId);
        }
    }
}
