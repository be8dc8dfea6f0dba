/*
 * Contract for backing up and restoring a single PostgreSQL database through a file. The backup
 * call is synchronous and the restore call is asynchronous.
 */
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.PostgreSQLBackup.Backup
{
	public interface IPostgresDatabaseWrapper
	{
		/// <summary>
		/// Returns void, so the caller waits until the backup finishes, and cancellation reaches it
		/// only through the token.
		/// </summary>
		void SingleDbBackup(PostgresBackupAdditionalInfo postgresBackupInfo,
			string tmpDir, string dbName, string backupFile, Credentials credentials, CancellationToken cancellationToken);
		/// <summary>
		/// The restore takes PostgreSQL connection info and config, and the path of the backup file
		/// to read.
		/// </summary>
		Task SingleDbRestore(PostgresServerConnectionInfo serverConnectionInfo, PostgresConfigApiModel postgresConfig,
			string dbName, string backupFilePath, CancellationToken cancellationToken);
	}
}
