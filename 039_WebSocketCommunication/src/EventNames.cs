/*
 * Event name strings carried on WebSocket messages, grouped into session control, backup updates
 * and restore updates.
 */
namespace WebSocketCommunication
{
    public static class EventNames
    {
        public const string Authorize = "authorize";
        public const string Authorized = "authorized";
        public const string Exception = "exception";
        /// <summary>
        /// The wire value differs from the constant's name, so match client code by the string.
        /// </summary>
        public const string RestartClients = "restartApplication";
        public const string CloseClients = "closeClients";
        public const string StartMonitoring = "startMonitoring";
        public const string StopMonitoring = "stopMonitoring";
        public const string ActiveClient = "active";
        public const string InactiveClient = "inactive";
        public const string UpdateReadyToPerform = "updateReadyToPerform";


        /// <summary>
        /// Backup-related events; the first two use plain nouns as their wire values.
        /// </summary>
        public const string FilesBackup = "files";
        public const string DbsBackup = "databases";
        public const string BackupMajorUpdate = "backupMajorUpdate";
        public const string BackupMinorUpdate = "backupMinorUpdate";

        /// <summary>
        /// Restore-related events, including the download conflict notice.
        /// </summary>
        public const string RestoreProgress = "restoreProgress";
        public const string FilesRestoreProgress = "filesRestoreProgress";
        public const string RestoreMajorUpdate = "restoreMajorUpdate";
        public const string RestoreMinorUpdate = "restoreMinorUpdate";
        public const string DownloadConflict = "downloadConflict";
        
        /// <summary>
        /// SocketConnectionMaintainer sends this event on every interval.
        /// </summary>
        public const string ConnectionMaintainer = "connectionMaintainer";
    }
}
