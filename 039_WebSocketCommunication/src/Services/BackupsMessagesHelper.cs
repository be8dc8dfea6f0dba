/*
 * Maps a transfer group type to its message label: FileBackup gives "files", Database gives
 * "databases", and any other value gives an empty string.
 */
using CoreStructure.TransferTasksManagement;

namespace WebSocketCommunication.Services;

public class BackupsMessagesHelper
{
    public  static string GetBackupType(TransferGroupType backupType)
    {
        switch (backupType)
        {
            case TransferGroupType.FileBackup:
                return "files";
            case TransferGroupType.Database:
                return "databases";
            default:
                return "";
        }
    }
}
