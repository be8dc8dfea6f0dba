using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// Default packing aligns information to its natural 8-byte boundary after the 4-byte status.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct IO_STATUS_BLOCK
    {
        public UInt32 status;
        public UInt64 information;
    }
}
