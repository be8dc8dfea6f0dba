/*
 * Declares finding an existing transfer group or creating a new one for an optional root id and a
 * synchronization type, returning its preparing handle through out.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.Services;

namespace Synchronization.Interfaces.Creators;

public interface ITransferGroupFactory
{
    ITransferGroup FindOrCreateTransferGroup(long? synchronizationRootId, SynchronizationType type,
        ISourceConnection connection, out ITransferGroupPreparingHandle handle, SyncNowMode mode, MultiTaskStateMonitorBase monitor);
}
