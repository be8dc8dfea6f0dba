/*
 * Declares the SQL Server operations the backup workflow calls through one abstraction: loading
 * the management library, listing servers, running a backup with progress reporting and
 * cancellation, checking backup files and LSNs against a server, restoring full or differential
 * backups, and checking or repairing permissions.
 */
using CoreStructure;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.TaskScheduler;
using MSSqlServerBackup.Workflow.State;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup
{
    public interface ISmoWrapper
    {
        int Version { get; }
        event EventHandler<PercentCompleteEventArgs> PercentComplete;
        bool LoadSmo();
        ICollection<string> GetServers();
        /// <summary>
        /// Besides the task it takes a filename filter, a temporary path and transfer information,
        /// returns the backup's details, and can be cancelled through the token.
        /// </summary>
        BackupInformationData DoBackup(IDatabaseBackupTask taskConfiguration, BackupFileNameFilter backupFilter, DateTime backupTime, DBBackupOptions dbBackupOptions,
                                       string temporaryPath, DBBackupType backupType, OrdinaryCredentials credentials, ITransferInformation transferGroup,
                                       CancellationToken cancellationToken);
        void VerifyBackupDevicesAgainstServer(ServerConnectionInfo server, string fullBackupPath, string diffBackupPath);
        bool VerifyDifferentialLSN(decimal? lastCheckopointLSN, string databaseName, string server);
        bool CheckedOverwriteNeeded(ServerConnectionInfo server, string fullBackupPath, string databaseName, bool forceOverwrite);
        string GetBackupDBName(ServerConnectionInfo server, string fullBackupPath);
        Task RestoreDifferentialBackup(ServerConnectionInfo server, string fullBackupPath, string databaseName, CancellationToken cancellationToken);
        /// <summary>
        /// Differential use and file relocation are flags here; a differential is applied through
        /// the separate RestoreDifferentialBackup call.
        /// </summary>
        Task RestoreFullBackup(ServerConnectionInfo server, string fullBackupPath, string databaseName, bool useDifferential, bool needRelocation,
                               CancellationToken cancellationToken);
        void FixPermissions(string selectedSqlServer, string serverLogin, string serverPassword);
        /// <summary>
        /// One overload takes a login and password, the other only the server.
        /// </summary>
        void FixPermissions(string selectedSqlServer);
        bool VerifyPermission(NewDBBackupParams backupParams, string database);
        bool CheckDb(ServerConnectionInfo server, string databaseName);
    }
}
