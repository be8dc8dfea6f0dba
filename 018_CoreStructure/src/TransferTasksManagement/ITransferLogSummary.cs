/*
 * Totals from a transfer log (enqueued, succeeded, failed, warnings, unspecified and errors), with
 * an SSNOutcome and a compressed summary as bytes.
 */
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferLogSummary
    {
        int Enqueued { get; }
        int Succeeded { get; }
        int Failed { get; }
        int Warnings { get; }
        int Unspecified { get; }
        int Errors { get; }
        SSNOutcome Outcome { get; }
        byte[] CompressedSummary { get; }
    }
}
