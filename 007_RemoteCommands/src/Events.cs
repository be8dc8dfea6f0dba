/*
 * Socket.IO event names used by EventsClient. The client emits "authorize" with its token, and it
 * subscribes to most of the other names as commands coming from the server.
 */
namespace RemoteCommands
{
    public static class Events
    {
        public const string Authorize = "authorize";
        public const string Authorized = "authorized";
        public const string Reauthorize = "reauthorize";
        public const string Exception = "exception";
        public const string Token = "token";
        public const string RestartApplication = "restartApplication";
        public const string UpdateApplication = "updateApplication";
        public const string BackupAllNow = "backupAllNow";
        /// <summary>
        /// The name sent on the wire, "runBackupTasks", differs from the member name. Because it is
        /// static readonly rather than const, its value is read at run time.
        /// </summary>
        public static readonly string BackupSpecificNow = "runBackupTasks";
        public const string TransferLogs = "transferLogs";
        public const string TransferWebIssueLogs = "transferWebIssueLogs";
    }
}
