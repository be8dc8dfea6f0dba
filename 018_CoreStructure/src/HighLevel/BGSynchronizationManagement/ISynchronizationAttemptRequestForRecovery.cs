using GarraNia.Paths;
using System;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    /// <summary>
    /// Sygnalizuje prośbę o wznowienie synchronizacji w roocie dla danej synchronizacji.
    /// Oparta o Transfer Group UID na 1:1 z synchronizacją.
    /// </summary>
    public interface ISynchronizationAttemptRequestForRecovery
    {
        /// <summary>
        /// Local root of the synchronization that should be resumed.
        /// </summary>
        IBardLocalPath LocalPath { get; }

        Guid TransferGroupGuid { get; }
    }
}
