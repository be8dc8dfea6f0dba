using System.Collections.Generic;

namespace RsyncCommunication.TransferRates
{
  /// <summary>
  /// Wraps a rate calculator under one lock, so streams on many threads can update the global rate
  /// together.
  /// </summary>
  class SharedTransferRate : ITransferRateCalculator
  {
    readonly ITransferRateCalculator _locked;
    readonly object _thisLock = new object();

    public SharedTransferRate(ITransferRateCalculator locked)
    {
      _locked = locked;
    }

    public float KilobytesPerSecond
    {
      get
      {
        lock (_thisLock)
          return _locked.KilobytesPerSecond;
      }
    }

    public int BytesSentInSlice
    {
      get
      {
        lock (_thisLock)
          return _locked.BytesSentInSlice;
      }
    }

    public long LastSliceStart
    {
      get
      {
        lock (_thisLock)
          return _locked.LastSliceStart;
      }
    }

    public void CheckSliceValidity()
    {
      lock (_thisLock)
        _locked.CheckSliceValidity();
    }

    public void AddBytes(int processedCount)
    {
      lock (_thisLock)
        _locked.AddBytes(processedCount);
    }
  }

  /// <summary>
  /// Reports the mean of recent per-slice rates, keeping at most slicesCount entries.
  /// </summary>
  class AveragingTransferRate : TransferRate
  {
    class RateWithExpirationTime
    {
      public long ExpirationTime;
      public float KilobytesPerSecond;
    }

    class FixedSizeQueue<T> : Queue<T>
    {
      readonly int _maxSize;

      public FixedSizeQueue(int maxSize)
      {
        _maxSize = maxSize;
      }

      public new void Enqueue(T item)
      {
        while (!(Count < _maxSize))
          Dequeue();

        base.Enqueue(item);
      }
    }

    AveragingTransferRate.FixedSizeQueue<AveragingTransferRate.RateWithExpirationTime> queue;
    long _before;
    float _average;
    readonly long _totalTimeSpan;

    public AveragingTransferRate(int slicesCount)
    {
      _totalTimeSpan = slicesCount * TimeSliceLengthInMs;
      queue = new FixedSizeQueue<RateWithExpirationTime>(slicesCount);
    }

    public override float KilobytesPerSecond
    {
      get
      {
        long now = CurrentMilliseconds;
        // Recomputed at most about once every 20 ms; between those times the cached average is
        // returned.
        if (!(now <= _before + 20))
        {
          _before = now;
          long therashold = now - TimeSliceLengthInMs;
          float totalKilobytesPerSecond = 0.0f;
          int n = 0;

          foreach (RateWithExpirationTime r in queue)
            if (r.ExpirationTime > therashold)
            {
              ++n;
              totalKilobytesPerSecond += r.KilobytesPerSecond;
            }

          _average = n == 0 ? 0.0f : totalKilobytesPerSecond / n;
        }

        return _average;
      }
    }

    public override void CheckSliceValidity()
    {
      long old = LastSliceStart;
      base.CheckSliceValidity();

      // An entry is queued only when a new slice has started, so each slice's rate is recorded
      // once.
      if (LastSliceStart > old) // bieżąca wartość SlkiceStart różni się od poprzedniej (new slice)
        queue.Enqueue(new RateWithExpirationTime
        {
          ExpirationTime = LastSliceStart + _totalTimeSpan,
          KilobytesPerSecond = Rate
        }
        );
    }
  }

  public class GlobalTransferRates
  {
    /// <summary>
    /// Process-wide: all throttled streams add into these, averaged over 5 slices.
    /// </summary>
    internal static readonly ITransferRateCalculator UploadTransferRate = new SharedTransferRate(new AveragingTransferRate(5));
    internal static readonly ITransferRateCalculator DownloadTransferRate = new SharedTransferRate(new AveragingTransferRate(5));

    public static ITransferRate Upload { get => UploadTransferRate; }
    public static ITransferRate Download { get => DownloadTransferRate; }
  }
}
