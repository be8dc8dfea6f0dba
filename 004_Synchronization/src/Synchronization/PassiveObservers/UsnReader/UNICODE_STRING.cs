/*
 * Native counted string; Length and MaximumLength count bytes, not characters.
 */
using System;

namespace Synchronization.PassiveObservers.UsnReader;

internal struct UNICODE_STRING
{
    public ushort Length;
    public ushort MaximumLength;
    public IntPtr Buffer;
}
