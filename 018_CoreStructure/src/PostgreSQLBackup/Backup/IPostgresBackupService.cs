/*
 * Contract for one PostgreSQL database backup attempt. The attempt works in a temporary path and
 * reports through a transfer group, using extra PostgreSQL info, and returns
 * BackupInformationData.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.PostgreSQLBackup.Helpers;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.HighLevelLogic.Settings;
using NLog;
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts;
using System.Threading;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiDatabaseBackup;

namespace CoreStructure.PostgreSQLBackup.Backup
{
	public interface IPostgresBackupService
	{
		/// <summary>
		/// backupTime is an argument rather than read inside, so the caller chooses it. The
		/// cancellation token stops the attempt.
		/// </summary>
		Task<BackupInformationData> TryToDoBackup(IDatabaseBackupTask taskConfiguration, DateTime backupTime,
			 String temporaryPath, ITransferInformation transferGroup, PostgresBackupAdditionalInfo postgresBackupAdditionalInfo, CancellationToken cancellationToken);
	}
}
