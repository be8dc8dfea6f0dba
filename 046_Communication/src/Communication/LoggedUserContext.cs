/*
 * Holds the signed-in user's identity and derives the per-profile file layout from it. The
 * constructor only stores identity values, and the path properties stay null until
 * CreateProfileDirectories sets the directory name. The computed paths pass ProfileDirPath to
 * Path.Combine, so reading them before that call throws ArgumentNullException.
 */
using System.IO;
using System.Threading;
using CoreStructure.HighLevelLogic;
using Helpers;
using Helpers.Logging;
using NLog;

namespace Communication
{
    public class LoggedUserContext : ILoggedUserContext
    {
        private readonly IPaths _pathsService;

        public LoggedUserContext(IPaths pathsService,
            string userHash, 
            string login,
            long accountId,
            long userId,
            string accountHash)
        {
            _pathsService = pathsService;
            SSOUserHash = userHash;
            Email = login;
            AccountId = accountId;
            UserId = userId;
            GroupHash = accountHash;
        }

        /// <summary>
        /// Getter-only and created with the object, so every caller of this context gets the same
        /// token source.
        /// </summary>
        public CancellationTokenSource UserAuthToken { get; } = new CancellationTokenSource(); 

        public string LoggedUserDirectory { get; set; }

        public string ProfileHash { get; set; }
        public string DatabaseDumpTemporaryDir => Path.Combine(ProfileDirPath, "Temp");
        public string ProfileDirPath { get; private set; }
        public string LogFileName => "agent.log";
        /// <summary>
        /// {#} is the index placeholder. UserLogProvider uses the same pattern, replacing {#} with
        /// 0, 1, … and appending ".zip", as in agent.0.zip.
        /// </summary>
        public string ArchivedLogFileName => "agent.{#}";
        public string ProfileSyncPath { get; private set; }
        public string ProfileSyncShortcutPath { get; private set; }
        public string ProfileConfigurationFilePath => Path.Combine(ProfileDirPath, "profile.config");
        public string UserTransferLogsDir => Path.Combine(ProfileDirPath, "TransferLogs");

        public virtual string SynchronizationDatabaseFilePath => Path.Combine(ProfileDirPath, "synch.dat");

        public bool IsPinChangeEnabled { get; set; } = true;
        public string SQLServerBackupFilePath => Path.Combine(ProfileDirPath, "sqlServerBackup.dat");
        public string TransferTaskListHistoryFilePath => Path.Combine(ProfileDirPath, "history.dat");
        public string CryptingStoreKeyFilePath => Path.Combine(ProfileDirPath, "ePath.dat");

        public string SSOUserHash { get; }
        public string SystemLogin { get; }
        public string Email { get; }
        public string GroupHash { get; set; }
        public long AccountId { get; set; }
        public long UserId { get; set; }
        public string AccountHash { get; set; }
        public string UserSid { get; set; }

        public virtual string WorkflowDatabasePath => Path.Combine(ProfileDirPath, "workflow.db");

        public void CreateProfileDirectories(string profileDirName)
        {
            IbardLogManager.ApplicationWideLogger.Info("{message}", "Creating profile directories");

            LoggedUserDirectory = profileDirName;

            ProfileDirPath = Path.Combine(_pathsService.GetProfilePath(), LoggedUserDirectory);
            ProfileSyncPath = Path.Combine(_pathsService.GetSynchPath(), LoggedUserDirectory);
            ProfileSyncShortcutPath = Path.Combine(_pathsService.GetSyncShortcutPath(UserSid), "IBARD Sync.lnk");

            FileUtils.CreateDirectoryIfNotExists(ProfileDirPath);
            // This runs after the parent folder is created, because the Temp path is derived from
            // ProfileDirPath.
            FileUtils.CreateDirectoryIfNotExists(DatabaseDumpTemporaryDir);
        }

        public ILogger GetLogger()
        {
            // Passes this context, so the logger is built from this user's data.
            return IbardLogManager.GetLoggerForUser(this);
        }
    }
}
