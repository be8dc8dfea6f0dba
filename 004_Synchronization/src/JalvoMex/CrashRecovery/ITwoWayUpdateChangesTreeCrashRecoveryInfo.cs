/*
 * Recovery data for a two-way update: the synchronization time, the changes tree, the transfer
 * group, the local path, and file revisions keyed by a long identifier. Because it extends the
 * common recovery contract, the factory's Initialize can bind it to a synchronization manager.
 */
using System;
using System.Collections.Generic;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using GarraNia.Paths;
using Synchronization;

namespace JalvoMex.CrashRecovery
{
    internal interface ITwoWayUpdateChangesTreeCrashRecoveryInfo : ISynchronizationProcessRecoveryInfo
    {
        DateTime SynchronizationTime { get; }
        IQuickFSTree QuickTree { get; }
        Guid TransferGroupGuid { get; }
        IBardLocalPath LocalPath { get; }
        IDictionary<long, FileRevision> Revisions { get; }
    }
}
