/*
 * Adapts an ITransferGroup to ITransferInformation by passing status reads, status writes and
 * transfer-info messages straight through to the wrapped group, with no state of its own.
 */
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SimpleTransferInformation : ITransferInformation
{
    private readonly ITransferGroup _transferGroup;

    public SimpleTransferInformation(ITransferGroup transferGroup)
    {
        _transferGroup = transferGroup;
    }

    /// <summary>
    /// Nothing is cached, so each read returns the group's current DetailedStatus.
    /// </summary>
    public TransferGroupDetailedStatus Status
    {
        get => _transferGroup.DetailedStatus;
        set => _transferGroup.DetailedStatus = value;
    }

    public void SendTransferInfo(ITransferInfo transferInfo)
    {
        _transferGroup.SendTransferInfo(transferInfo);
    }
}
