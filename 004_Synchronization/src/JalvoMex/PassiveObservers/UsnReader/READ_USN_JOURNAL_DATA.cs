/*
 * Tightly packed input for reading NTFS change-journal records. It gives the starting USN, the
 * reasons to return, whether only close records are wanted, the wait settings, and which journal
 * to read.
 */
using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct READ_USN_JOURNAL_DATA
    {
        public Int64 StartUsn;
        public UInt32 ReasonMask;
        public UInt32 ReturnOnlyOnClose;
        public UInt64 Timeout;
        public UInt64 BytesToWaitFor;
        public UInt64 UsnJournalID;
    }
}
