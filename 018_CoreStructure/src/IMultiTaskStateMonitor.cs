/*
 * Monitors a group of transfers. Each message is mapped to a state-information id with AddMapping,
 * and messages arrive through StateChanged; the combined state is read from State. The type
 * parameters are plain generic names, not the types they resemble.
 */
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup;
using MSSqlServerBackup.MultiTaskTransferInformation;
using System.Collections.Concurrent;

namespace CoreStructure
{
    public interface IMultiTaskStateMonitor<Message, StateInformationId, MultiTransferGroupState> : IStateChanged<Message>
    {
        MultiTransferGroupState State { get; }

        void AddMapping(Message message, StateInformationId stateId);
    }
}
