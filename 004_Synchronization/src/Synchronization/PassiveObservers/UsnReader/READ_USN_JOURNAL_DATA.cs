/*
 * Packed input for reading one change journal, identified by UsnJournalID, starting at StartUsn
 * and filtered by a reason mask.
 */
using System.Runtime.InteropServices;

namespace Synchronization.PassiveObservers.UsnReader;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct READ_USN_JOURNAL_DATA
{
    public long StartUsn;
    public uint ReasonMask;
    public uint ReturnOnlyOnClose;
    public ulong Timeout;
    public ulong BytesToWaitFor;
    public ulong UsnJournalID;
}
