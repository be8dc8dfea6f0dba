/*
 * Exposes a readable and writable detailed status for a transfer group.
 */
using CoreStructure.TransferTasksManagement;

namespace MSSqlServerBackup.Workflow.State
{
    public interface ITransferInformation
    {
        TransferGroupDetailedStatus Status { get; set; }
    }
}
