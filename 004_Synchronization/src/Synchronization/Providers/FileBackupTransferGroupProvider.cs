/*
 * Stores the transfer group of each backup root, keyed by the root node's remote id, behind one
 * lock. Lookups return null for unknown ids, registering replaces an existing group, and removal
 * releases the group's preparing handle before dropping the entry.
 */
using CoreStructure.TransferTasksManagement;
using System.Collections.Generic;

namespace Synchronization.Providers
{
    public class FileBackupTransferGroupProvider : IFileBackupTransferGroupProvider
    {
        private readonly Dictionary<long, TransferGroupWithHandle> _storage =
            new Dictionary<long, TransferGroupWithHandle>();

        private readonly object _lock = new object();

        public TransferGroupWithHandle GetTransferGroup(long rootNodeRemoteId)
        {
            lock (_lock)
            {
                if (_storage.TryGetValue(rootNodeRemoteId, out TransferGroupWithHandle group))
                {
                    return group;
                }

                return null;
            }
        }

        public void RegisterTransferGroup(long rootNodeRemoteId, TransferGroupWithHandle transferGroupWithHandle)
        {
            lock (_lock)
            {
                _storage[rootNodeRemoteId] = transferGroupWithHandle;
            }
        }

        public void RemoveTransferGroup(long rootNodeRemoteId)
        {
            lock (_lock)
            {
                if (_storage.TryGetValue(rootNodeRemoteId, out var transferGroupWithHandle))
                {
                    // The release happens under the lock, so a group cannot be fetched between the
                    // handle release and the removal. A missing id, a null group or a null handle
                    // skips the release.
                    transferGroupWithHandle?.TransferGroupPreparingHandle?.ReleaseHandle();
                }
                _storage.Remove(rootNodeRemoteId);
            }
        }
    }
}
