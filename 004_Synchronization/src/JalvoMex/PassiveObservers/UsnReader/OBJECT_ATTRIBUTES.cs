/*
 * Native object-attributes block for NT system calls. Length must hold the structure's own byte
 * size, and ObjectName points to a UNICODE_STRING.
 */
using System;

namespace JalvoMex.PassiveObservers.UsnReader
{
    internal struct OBJECT_ATTRIBUTES
    {
        public Int32 Length;
        public IntPtr RootDirectory;
        public IntPtr ObjectName;
        public UInt32 Attributes;
        public IntPtr SecurityDescriptor;
        public IntPtr SecurityQualityOfService;
    }
}
