/*
 * Packed input layout for creating an NTFS change journal: maximum size and allocation delta.
 */
using System.Runtime.InteropServices;

namespace Synchronization.PassiveObservers.UsnReader;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct CREATE_USN_JOURNAL_DATA
{
    public ulong MaximumData;
    public ulong AllocationDelta;
}
