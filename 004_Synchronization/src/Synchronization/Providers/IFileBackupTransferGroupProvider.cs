/*
 * Declares a registry of transfer groups with their handles, keyed by remote root node id,
 * supporting get, register and remove.
 */
using CoreStructure.TransferTasksManagement;

namespace Synchronization.Providers;

public interface IFileBackupTransferGroupProvider
{
    TransferGroupWithHandle GetTransferGroup(long rootNodeRemoteId);
    void RegisterTransferGroup(long rootNodeRemoteId, TransferGroupWithHandle transferGroupWithHandle);
    void RemoveTransferGroup(long rootNodeRemoteId);
}
