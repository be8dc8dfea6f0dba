/*
 * Serializable value holding how many files and how much data a transfer session has moved,
 * alongside its totals. File counts are int and data amounts are long.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public struct TransferSessionStatistics
    {
        public int TransferredFilesCount;
        public int TotalFilesCount;
        public long TransferredDataAmount;
        public long TotalDataAmount;

        public TransferSessionStatistics(
            int transferredFilesCount,
            int totalFilesCount,
            long transferredDataAmount,
            long totalDataAmount)
        {
            TransferredFilesCount = transferredFilesCount;
            TotalFilesCount = totalFilesCount;
            TransferredDataAmount = transferredDataAmount;
            TotalDataAmount = totalDataAmount;
        }
    }
}
