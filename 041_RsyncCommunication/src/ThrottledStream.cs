/*
 * Wraps a stream so that reads and writes are cut into pieces that fit a per-slice byte budget
 * derived from a bytes-per-second limit, sleeping once a slice's budget is used up. Each direction
 * has its own SlicingThrottler. Its rate controller counts bytes both for this stream and for the
 * matching global upload or download rate. Limits are delegates evaluated before every piece, so a
 * change takes effect during a transfer, and a limit of 0 means no throttling.
 */
using System;
using System.Diagnostics;
using System.IO;
using static RsyncCommunication.Session.RSyncSession;

namespace RsyncCommunication
{
  class ThrottledStream : System.IO.Stream
  {
    public const int Infinite = 0;
    private Stream _baseStream;
    public TransferRates.ITransferRate ReadTransferRate { get => _readThrottler.TransferRate; }
    public TransferRates.ITransferRate WriteTransferRate { get => _writeThrottler.TransferRate; }

    private SlicingThrottler _readThrottler;
    private SlicingThrottler _writeThrottler;

    public override bool CanRead { get { return _baseStream.CanRead; } }
    public override bool CanSeek { get { return false; } }
    public override bool CanWrite { get { return _baseStream.CanWrite; } }
    public override long Length { get { throw new NotSupportedException(); } }
    public override long Position
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    public ThrottledStream(Stream baseStream, TransferLimitDelegate uploadLimitInBytesPerSecond, TransferLimitDelegate downloadLimitInBytesPerSecond)
    {
      if (baseStream == null)
        throw new ArgumentNullException("baseStream");

      _baseStream = baseStream;

      // Reads count as download and writes as upload in the global rates.
      _readThrottler = new SlicingThrottler(TransferRates.GlobalTransferRates.DownloadTransferRate);
      _readThrottler.BytesPerSecondLimit = downloadLimitInBytesPerSecond;

      _writeThrottler = new SlicingThrottler(TransferRates.GlobalTransferRates.UploadTransferRate);
      _writeThrottler.BytesPerSecondLimit = uploadLimitInBytesPerSecond;
    }

    public override void Flush()
    {
      _baseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      int result = 0;

      // A read can return fewer bytes than asked for; reading stops after the first base read that
      // returns data, or at a zero-byte result, which marks end of stream.
      _readThrottler.Throttle(offset, count, (int partialOffset, int partialCount, out int processedCount) =>
      {
        var partialResult = _baseStream.Read(buffer, partialOffset, partialCount);

        processedCount = partialResult;
        if (partialResult == 0)
          return false;

        result += partialResult;
        return false;
      });

      return result;
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
      throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
      throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      // The base write always takes the whole piece, so the loop ends only when all count bytes
      // are written.
      _writeThrottler.Throttle(offset, count, (int partialOffset, int partialCount, out int processedCount) =>
      {
        _baseStream.Write(buffer, partialOffset, partialCount);
        processedCount = partialCount;
        return true;
      });
    }

    public override string ToString()
    {
      return this._baseStream.ToString();
    }

    /// <summary>
    /// Asynchronous reads go straight to the base stream, so they are neither throttled nor counted
    /// in the transfer rates.
    /// </summary>
    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
      return _baseStream.BeginRead(buffer, offset, count, callback, state);
    }

    public override int EndRead(IAsyncResult asyncResult)
    {
      return _baseStream.EndRead(asyncResult);
    }
  }

  class SlicingThrottler
  {
    /// <summary>
    /// Handles up to partialCount bytes at partialOffset, reports how many were handled and returns
    /// whether Throttle should go on with the rest.
    /// </summary>
    public delegate bool ThrottledOperation(int partialOffset, int partialCount, out int processedCount);

    /// <summary>
    /// Feeds every byte count and slice check into the shared total rate as well as its own, so the
    /// per-stream and global figures see the same traffic.
    /// </summary>
    class TransferRateController : TransferRates.TransferRate
    {
      TransferRates.ITransferRateCalculator _total;

      public TransferRateController(TransferRates.ITransferRateCalculator totalTransferRate)
      {
        _total = totalTransferRate;
      }

      public override void CheckSliceValidity()
      {
        _total.CheckSliceValidity();
        base.CheckSliceValidity();
      }

      public override void AddBytes(int processedCount)
      {
        _total.AddBytes(processedCount);
        base.AddBytes(processedCount);
      }
    }

    SlicingThrottler.TransferRateController _controller;
    public const int Infinite = 0;

    // Unit: bytes/second.
    private TransferLimitDelegate _limitDelegate;

    public SlicingThrottler(TransferRates.ITransferRateCalculator totalTransferRate)
    {
      _controller = new TransferRateController(totalTransferRate);
    }

    public TransferRates.ITransferRate TransferRate { get => _controller; }

    // Unit: bytes.
    public int BytesPerSliceLimit
    {
      // Limit times slice length: 102,400 bytes per second with 500 ms slices gives 51,200 bytes
      // per slice. The limit delegate must be set before this is read.
      get => (int)(_limitDelegate() * _controller.TimeSliceLengthInMs / 1000);
    }

    // Property value unit: bytes/second.
    public TransferLimitDelegate BytesPerSecondLimit { set { _limitDelegate = value; } }

    public void Throttle(int offset, int count, ThrottledOperation partialTransfer)
    {
      int partialOffset = offset;
      int remainingCount = count;

      bool shouldContinue = true;
      while (shouldContinue && remainingCount != 0)
      {
        // Determine how many bytes should be processed in the
        // current iteration.
        int partialCount = 0;
        var bytesPerSliceLimit = BytesPerSliceLimit;
        // Rolls to a new slice if the current one has elapsed, which resets BytesSentInSlice
        // before the budget is compared.
        _controller.CheckSliceValidity();
        if (bytesPerSliceLimit != Infinite)
        {
          // Once the budget is used up, the loop sleeps until the slice ends and then retries the
          // same piece.
          if (_controller.BytesSentInSlice >= bytesPerSliceLimit)
          {
            // Sleep until next slice.
            int sleepTime = (int)Math.Min(Math.Max(0, _controller.LastSliceStart + _controller.TimeSliceLengthInMs - _controller.CurrentMilliseconds), int.MaxValue);

                        // Overshoot is paid back with extra sleep: with a 51,200-byte budget,
                        // 76,800 bytes sent gives a delta of 25,600 and a bonus of 500 ms.
                        int delta = _controller.BytesSentInSlice - bytesPerSliceLimit;
                        int bonus = (int) ((delta / (double) bytesPerSliceLimit) * 1000.0);
                        if (bonus > 0)
                            sleepTime += bonus;

            System.Threading.Thread.Sleep(sleepTime);

            continue;
          }

          // Only the budget still left in this slice is handed to the operation.
          partialCount = Math.Min(remainingCount, bytesPerSliceLimit - _controller.BytesSentInSlice);
        }
        else
        {
          partialCount = remainingCount;
        }

        // Process data.
        int processedCount;
        shouldContinue = partialTransfer(partialOffset, partialCount, out processedCount);

        // The processed count, not the requested one, is charged to the slice and advances the
        // offset.
        _controller.AddBytes(processedCount);

        partialOffset += processedCount;
        remainingCount -= processedCount;
      }
    }
  }
}
