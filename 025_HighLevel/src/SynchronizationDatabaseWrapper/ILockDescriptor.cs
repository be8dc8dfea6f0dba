/*
 * Describes a lock on a remote path with its creating thread and creation time. It has one
 * CheckBlockedBy overload for each concrete descriptor type, so a blockade check can be chosen by
 * the concrete type of the other lock.
 */
using GarraNia.Paths;
using System;


namespace HighLevel.SynchronizationDatabaseWrapper
{
    interface ILockDescriptor : IDisposable
    {
        IBardVisualRemotePath Path { get; }
        int CreatingThread { get; }
        DateTime CreatedAt { get; }

        bool InvokeBlockadeCheck(ILockDescriptor newLock);

        bool CheckBlockedBy(SynchronizationWalkerLockDescriptor blockingLockDescriptor);

        bool CheckBlockedBy(UserOperationLockDescriptor operationLockDescriptor);

        bool CheckBlockedBy(DownloadTransferLockDescriptor downloadTransferLockDescriptor);

        bool CheckBlockedBy(UploadTransferLockDescriptor uploadTransferLockDescriptor);
    }
}
