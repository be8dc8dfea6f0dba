using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.MultiTaskTransferInformation;
using System;

namespace CoreStructure
{
    /// <summary>
    /// Interface representing transfer information
    /// </summary>
    public interface ITransferInfo : IHasId<Guid>
    {
        /// <summary>
        /// The total size in bytes, against which SentBytesB is compared to measure progress.
        /// </summary>
        long TotalBytesB { get; }

        /// <summary>
        /// Number of bytes that were sent.
        /// </summary>
        long SentBytesB { get; }

        TransferGroupOutcome Outcome { get; }

        TransferGroupDetailedStatus DetailedStatus { get; }
    }
}
