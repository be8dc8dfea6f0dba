/*
 * A test double of ILoggedUserContext. Its settable properties let each test fill in only the
 * paths and ids it needs, while the other paths are always null. Creating profile folders does
 * nothing, and the logger discards everything.
 */
using System.IO;
using System.Threading;
using Helpers;
using NLog;

namespace Tests
{
    /// <summary>The signed-in user's context, with its profile folder under the machine's temp folder.</summary>
    internal class UserContextDouble : ILoggedUserContext
    {
        public string LoggedUserDirectory { get; set; }
        public string DatabaseDumpTemporaryDir => null;
        public string LogFileName => null;
        /// <summary>
        /// Defaults to the machine's temp folder, so code that builds paths under the profile gets
        /// an existing folder without any setup.
        /// </summary>
        public string ProfileDirPath { get; set; } = Path.GetTempPath();
        public string ProfileConfigurationFilePath => null;
        public string UserTransferLogsDir { get; set; }
        public string SynchronizationDatabaseFilePath { get; set; }
        public string SQLServerBackupFilePath => null;
        public string TransferTaskListHistoryFilePath => null;
        public string CryptingStoreKeyFilePath { get; set; }
        public string ProfileHash { get; set; }
        public string SSOUserHash => null;
        public string SystemLogin => null;
        public string Email => null;
        public string ProfileSyncPath => null;
        public string GroupHash { get; set; }
        public long AccountId { get; set; }
        public long UserId { get; set; }
        public string AccountHash { get; set; }
        public string UserSid { get; set; }
        public string WorkflowDatabasePath => null;
        public string ArchivedLogFileName => null;
        public bool IsPinChangeEnabled { get; set; }
        /// <summary>
        /// One token source per instance, created with the double; nothing here ever cancels it.
        /// </summary>
        public CancellationTokenSource UserAuthToken { get; } = new CancellationTokenSource();
        /// <summary>
        /// Creates no folders, so a test that needs one must create it itself.
        /// </summary>
        public void CreateProfileDirectories(string profileDirName) { }
        public ILogger GetLogger() => LogManager.CreateNullLogger();
    }
}
