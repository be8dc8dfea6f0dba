using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// Pack = 1 places information directly after the 4-byte status with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IO_STATUS_BLOCK
    {
        public UInt32 status;
        public UInt64 information;
    }
}
