/*
 * Native I/O status result: a status code plus an information value, with default packing.
 */
using System.Runtime.InteropServices;

namespace Synchronization.PassiveObservers.UsnReader;

[StructLayout(LayoutKind.Sequential)]
internal struct IO_STATUS_BLOCK
{
    public uint status;
    public ulong information;
}
