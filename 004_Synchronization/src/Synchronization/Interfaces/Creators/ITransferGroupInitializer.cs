/*
 * Declares building a transfer group for a required root id, connection, mode and synchronization
 * type, reporting to a monitor and returning a preparing handle through out.
 */
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.TransferTasksManagement;

namespace Synchronization.Interfaces.Creators;

public interface ITransferGroupInitializer
{
    ITransferGroup InitialiseTransferGroup(FileStateMonitor monitor, ISourceConnection sourceConnection,
        SyncNowMode mode, SynchronizationType synchronizationType, out ITransferGroupPreparingHandle handle, long synchronizationRootId);
}
