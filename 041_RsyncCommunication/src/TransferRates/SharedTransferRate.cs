/*
 * Decorator that runs every read and update of a wrapped rate calculator under one private lock,
 * so threads adding bytes and threads reading the rate never meet mid-update.
 */
namespace RsyncCommunication.TransferRates
{
  class SharedTransferRate : ITransferRateCalculator
  {
    readonly ITransferRateCalculator _locked;
    /// <summary>
    /// A private lock object, so no outside code can hold this lock.
    /// </summary>
    readonly object _thisLock = new object();

    public SharedTransferRate(ITransferRateCalculator locked)
    {
      _locked = locked;
    }

    /// <summary>
    /// Each member takes the lock on its own, so two reads in a row may see different states.
    /// </summary>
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
}
