/*
 * Carries the API id of a file backup task and optionally of one occurrence; the one-argument
 * constructor leaves the occurrence id null.
 */
using CoreStructure.MultiTaskTransferInformation.Model;

namespace Synchronization.Models;

public class FileBackupTaskInformation : ITaskInformation
{
    public string BackupTaskApiId { get; set; }
    public string BackupTaskOccurrenceApiId { get; set; }

    public FileBackupTaskInformation(string fileBackupApiId)
    {
        BackupTaskApiId = fileBackupApiId;
    }

    public FileBackupTaskInformation(string backupTaskId, string backupId)
    {
        BackupTaskApiId = backupTaskId;
        BackupTaskOccurrenceApiId = backupId;
    }
}
