/*
 * Measures throughput in 500 ms slices. Bytes are added to the current slice, and when a check
 * finds the slice over, its rate in kilobytes per second is stored and a new slice begins.
 */
using System;

namespace RsyncCommunication.TransferRates
{
    class TransferRate : ITransferRateCalculator
    {
        protected float Rate { get; private set; }

        public virtual long TimeSliceLengthInMs { get => 500; }

        public virtual int BytesSentInSlice { get; private set; }
         
        public virtual long LastSliceStart { get; private set; }

        public virtual float KilobytesPerSecond
        {
            get
            {
                // Reports 0 when no slice has rolled for two slice lengths, as after an idle
                // period.
                long lastPossibleSliceEnd = 2 * TimeSliceLengthInMs + LastSliceStart;

                if (CurrentMilliseconds > lastPossibleSliceEnd)
                {
                    return 0;
                }

                return Rate;
            }
        }

        public TransferRate()
        {
            LastSliceStart = CurrentMilliseconds;
        }

        public virtual void CheckSliceValidity()
        {
            long currentMilliseconds = CurrentMilliseconds;

            // A clock earlier than the slice start, as when Environment.TickCount wraps, also
            // forces a new slice.
            if (currentMilliseconds >= LastSliceStart + TimeSliceLengthInMs || currentMilliseconds < LastSliceStart)
            {
                // Example: 51,200 bytes over 500 ms gives 51,200,000 / 512,000 = 100 KB/s.
                Rate = BytesSentInSlice * 1000f / ((currentMilliseconds - LastSliceStart) * 1024);
                LastSliceStart = currentMilliseconds;
                BytesSentInSlice = 0;
            }
        }

        public virtual void AddBytes(int processedCount)
        {
            BytesSentInSlice += processedCount;
        }

        public long CurrentMilliseconds
        { get => Environment.TickCount; }
    }
}
