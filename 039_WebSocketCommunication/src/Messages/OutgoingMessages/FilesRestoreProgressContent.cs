/*
 * Progress payload for a files-restore backup task. Four constructors cover the shapes a message
 * can take: type only, type with a file id, byte progress, and byte progress for one file. Fields
 * that a constructor does not set stay null, and the JsonObject attribute drops them from the
 * JSON.
 */
using CoreStructure.HighLevelLogic.RestoreFiles.Enums;
using Newtonsoft.Json;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    /// <summary>
    /// Example: new(12, 40, 1000, 400, type) serializes BackupTaskId, Percent, TotalBytes,
    /// DownloadedBytes and Type, with no FileId key.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class FilesRestoreProgressContent : IContentMessage
    {
        public long BackupTaskId { get; }
        public int? Percent { get; }
        public long? TotalBytes { get; }
        public long? DownloadedBytes { get; }
        public long? FileId { get; set; }
        public MessageType Type { get; set; }

        public FilesRestoreProgressContent(long backupTaskId,  MessageType messageType)
        {
            BackupTaskId = backupTaskId;
            Type = messageType;
        }

        public FilesRestoreProgressContent(long backupTaskId, long fileId, MessageType messageType)
        {
            BackupTaskId = backupTaskId;
            FileId = fileId;
            Type = messageType;
        }

        /// <summary>
        /// Percent is stored as given and is not derived from the two byte counts.
        /// </summary>
        public FilesRestoreProgressContent(long backupTaskId, int percent, long totalBytes,
            long downloadedBytes, MessageType type)
        {
            BackupTaskId = backupTaskId;
            Percent = percent;
            TotalBytes = totalBytes;
            DownloadedBytes = downloadedBytes;
            Type = type;
        }
        
        public FilesRestoreProgressContent(long backupTaskId, long fileId, int percent, long totalBytes,
            long downloadedBytes, MessageType type)
        {
            BackupTaskId = backupTaskId;
            Percent = percent;
            TotalBytes = totalBytes;
            DownloadedBytes = downloadedBytes;
            Type = type;
            FileId = fileId;
        }
    }
}
