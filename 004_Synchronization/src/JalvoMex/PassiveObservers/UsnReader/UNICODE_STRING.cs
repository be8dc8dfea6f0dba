/*
 * Native counted UTF-16 string. Its lengths are in bytes, not characters, and Buffer need not be
 * null-terminated.
 */
using System;

namespace JalvoMex.PassiveObservers.UsnReader
{
    internal struct UNICODE_STRING
    {
        public UInt16 Length;
        public UInt16 MaximumLength;
        public IntPtr Buffer;
    }
}
