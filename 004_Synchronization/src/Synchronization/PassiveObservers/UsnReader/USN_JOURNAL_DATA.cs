/*
 * Packed result of querying a change journal: its id, first, next, lowest valid and maximum USN,
 * and size settings.
 */
using System.Runtime.InteropServices;

namespace Synchronization.PassiveObservers.UsnReader;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct USN_JOURNAL_DATA
{
    public ulong UsnJournalID;
    public long FirstUsn;
    public long NextUsn;
    public long LowestValidUsn;
    public long MaxUsn;
    public long MaximumSize;
    public long AllocationDelta;
}
