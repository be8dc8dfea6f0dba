/*
 * Builds the two string API ids required by ITaskInformation from a multi-database task occurrence
 * identity when the object is created; both properties stay settable afterwards.
 */
using CoreStructure.MultiTaskTransferInformation.Model;
using SynchDb;

namespace CoreStructure.MultiBackupTask.Model
{
    public class TaskInformation : ITaskInformation
    {
        public string BackupTaskApiId { get; set; }
        public string BackupTaskOccurrenceApiId { get; set; }

        public TaskInformation(MultiDbTaskOccurrenceIdentity multiDbTaskIdentity)
        {
            // Format "D" writes 32 hex digits in hyphen-separated groups with no braces.
            BackupTaskApiId = multiDbTaskIdentity.BackupTaskGuid.ToString("D");
            BackupTaskOccurrenceApiId = multiDbTaskIdentity.MultiDbBackupTaskOccurrenceApiId.ToString("D");
        }
    }
}
