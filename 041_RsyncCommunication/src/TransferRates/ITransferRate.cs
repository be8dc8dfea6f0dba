/*
 * Declares a public transfer speed in kilobytes per second and an internal calculator that also
 * tracks slices and added byte counts.
 */
namespace RsyncCommunication.TransferRates
{
    public interface ITransferRate
    {
        float KilobytesPerSecond { get; }
    }

    internal interface ITransferRateCalculator : ITransferRate
    {
        int BytesSentInSlice { get; }
        long LastSliceStart { get; }
        void CheckSliceValidity();
        void AddBytes(int processedCount);
    }
}
