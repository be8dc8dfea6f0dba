/*
 * Recovery data that records the local path and transfer group identifier of a synchronization
 * process, on top of the common recovery-info contract.
 */
using System;
using CoreStructure.CrashRecovery;
using GarraNia.Paths;

namespace JalvoMex.CrashRecovery
{
    internal interface IActiveSearchSynchronizationProcessRecoveryInfo : ISynchronizationProcessRecoveryInfo
    {
        IBardLocalPath LocalPath { get; }
        Guid TransferGroupGuid { get; }
    }
}
