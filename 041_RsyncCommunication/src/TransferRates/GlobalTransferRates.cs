/*
 * Process-wide upload and download rate meters, each an AveragingTransferRate built with 5 and
 * wrapped in SharedTransferRate so concurrent transfers share it; public callers see only
 * ITransferRate.
 */
namespace RsyncCommunication.TransferRates
{
  public class GlobalTransferRates
  {
    internal static readonly ITransferRateCalculator UploadTransferRate = new SharedTransferRate(new AveragingTransferRate(5));
    internal static readonly ITransferRateCalculator DownloadTransferRate = new SharedTransferRate(new AveragingTransferRate(5));

    public static ITransferRate Upload { get => UploadTransferRate; }
    public static ITransferRate Download { get => DownloadTransferRate; }
  }
}
