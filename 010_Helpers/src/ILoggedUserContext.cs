/*
 * Contract for the logged-in user's context. It holds account, user, group and profile identifiers
 * and the paths of the profile's directories, databases, logs, backups and key file. It also
 * exposes a PIN-change flag, a cancellation source named for user authentication, and a logger.
 * CreateProfileDirectories takes a profile directory name, and several identifiers and
 * LoggedUserDirectory can be set.
 */
using System.Threading;
using NLog;

namespace Helpers
{
	public interface ILoggedUserContext
	{
		string LoggedUserDirectory { get; set; }

		string DatabaseDumpTemporaryDir { get; }

		string LogFileName { get; }

		string ProfileDirPath { get; }

		string ProfileConfigurationFilePath { get; }

		string UserTransferLogsDir { get; }

		string SynchronizationDatabaseFilePath { get; }

		string SQLServerBackupFilePath { get; }

		string TransferTaskListHistoryFilePath { get; }

		string CryptingStoreKeyFilePath { get; }

		string ProfileHash { get; set; }

		string SSOUserHash { get; }

		string SystemLogin { get; }

		string Email { get; }

		string ProfileSyncPath { get; }

		string GroupHash { get; set; }

		long AccountId { get; set; }

		long UserId { get; set; }

		string AccountHash { get; set; }

		string UserSid { get; set; }

		string WorkflowDatabasePath { get; }

		string ArchivedLogFileName { get; }

		/// <summary>
		/// Determines if user have chance to change PIN.
		/// </summary>
		bool IsPinChangeEnabled { get; set; }

		CancellationTokenSource UserAuthToken { get; }

		void CreateProfileDirectories(string profileDirName);

		NLog.ILogger GetLogger();
	}
}
