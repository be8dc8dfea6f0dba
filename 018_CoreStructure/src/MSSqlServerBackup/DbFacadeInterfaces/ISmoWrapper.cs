/*
 * Contract wrapping SQL Server Management Objects for backup and restore. It loads SMO, lists
 * servers, runs a backup, restores full, differential and transaction log backups, checks a
 * database and verifies task permissions. A PercentComplete event reports progress while these
 * run.
 */
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.MSSqlServerBackup.DbFacadeInterfaces
{
	public interface ISmoWrapper
	{
		int Version { get; }
		/// <summary>
		/// Reports success as a bool rather than a return object, so callers branch on it.
		/// </summary>
		bool LoadSmo();
		ICollection<String> GetServers();
		/// <summary>
		/// Beyond the task and time, the call takes a file-name filter, a temporary path, execution
		/// options, the transfer group and an isRetry flag, and it returns BackupInformationData.
		/// </summary>
		Task<BackupInformationData> DoBackup(IDatabaseBackupTask taskConfiguration, BackupFileNameFilter backupFilter, DateTime backupTime, String temporaryPath, IBackupExecutionOption backupExecutionOption, ITransferInformation transferGroup, bool isRetry, CancellationToken cancellationToken);
		/// <summary>
		/// SQL Server accepts further differential or log restores only while a database is left
		/// unrecovered, which is what the noRecovery flag on each restore method controls.
		/// </summary>
		Task RestoreDifferentialBackup(ServerConnectionInfo server, string fullBackupPath, string databaseName, bool noRecovery, CancellationToken cancellationToken);
		/// <summary>
		/// Only the full restore takes needRelocation.
		/// </summary>
		Task RestoreFullBackup(ServerConnectionInfo server, string fullBackupPath, string databaseName, bool noRecovery, bool needRelocation, CancellationToken cancellationToken);
		/// <summary>
		/// Unlike the other restores, this one yields a nullable decimal.
		/// </summary>
		Task<decimal?> RestoreTransactionLogBackup(ServerConnectionInfo server, string logBackupPath, string databaseName, bool noRecovery, CancellationToken cancellationToken);
		bool CheckDb(ServerConnectionInfo server, string databaseName);
		bool VerifyPermission(IDatabaseBackupTask task);
		/// <summary>
		/// Subscribers receive SMO's PercentCompleteEventArgs.
		/// </summary>
		event EventHandler<PercentCompleteEventArgs> PercentComplete;
	}
}
