/*
 * Input for creating or resizing an NTFS change journal, packed byte for byte for native calls:
 * the maximum size and the allocation growth step.
 */
using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CREATE_USN_JOURNAL_DATA
    {
        public UInt64 MaximumData;
        public UInt64 AllocationDelta;
    }
}
