/*
 * Tightly packed output describing an NTFS change journal: its ID; its first, next, lowest valid
 * and maximum USNs; and its size limits.
 */
using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct USN_JOURNAL_DATA
    {
        public UInt64 UsnJournalID;
        public Int64 FirstUsn;
        public Int64 NextUsn;
        public Int64 LowestValidUsn;
        public Int64 MaxUsn;
        public Int64 MaximumSize;
        public Int64 AllocationDelta;
    }
}
