/*
 * Smooths the transfer rate by keeping the rates of recent slices in a capped queue and averaging
 * those not yet expired. An entry is queued each time CheckSliceValidity starts a new slice, and
 * the average is recomputed at most once every 20 ms.
 */
using System.Collections.Generic;

namespace RsyncCommunication.TransferRates
{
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
        // Drops the oldest entries until there is room, so at most maxSize remain; this applies
        // only when Enqueue is called through this type, because it hides Queue.Enqueue rather
        // than overriding it.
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
        if (!(now <= _before + 20))
        {
          _before = now;
          // An entry counts while its expiration lies later than one slice before now: with 4
          // slices (2000 ms), a slice starting at 0 expires at 2000 and counts until now reaches
          // 2500.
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

      if (LastSliceStart > old) // bieżąca wartość SlkiceStart różni się od poprzedniej (new slice)
        queue.Enqueue(new RateWithExpirationTime
        {
          ExpirationTime = LastSliceStart + _totalTimeSpan,
          KilobytesPerSecond = Rate
        }
        );
    }
  }
}
