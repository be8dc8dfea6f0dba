/*
 * Managed mirrors of the Win32 NETRESOURCE structure and its enums, with values equal to the Win32
 * constants, for use in network-connection interop calls.
 */
using System;
using System.Runtime.InteropServices;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    /// <summary>
    /// C# structs default to sequential layout, so the field order here is the native field order
    /// and must not be rearranged.
    /// </summary>
    public struct NETRESOURCE
    {
        public RESOURCE_SCOPE dwScope;
        public RESOURCE_TYPE dwType;
        public RESOURCE_DISPLAYTYPE dwDisplayType;
        public RESOURCE_USAGE dwUsage;
        /// <summary>
        /// LPTStr marshals each string as a pointer to a string in the platform's default character
        /// width.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpLocalName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpRemoteName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpComment;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpProvider;
    }

    [Flags]
    public enum RESOURCE_SCOPE
    {
        RESOURCE_CONNECTED = 0x00000001,
        RESOURCE_GLOBALNET = 0x00000002,
        RESOURCE_REMEMBERED = 0x00000003,
        RESOURCE_RECENT = 0x00000004,
        RESOURCE_CONTEXT = 0x00000005
    }

    [Flags]
    public enum RESOURCE_TYPE
    {
        RESOURCETYPE_ANY = 0x00000000,
        RESOURCETYPE_DISK = 0x00000001,
        RESOURCETYPE_PRINT = 0x00000002,
        RESOURCETYPE_RESERVED = 0x00000008,
    }

    [Flags]
    public enum RESOURCE_USAGE
    {
        RESOURCEUSAGE_CONNECTABLE = 0x00000001,
        RESOURCEUSAGE_CONTAINER = 0x00000002,
        RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
        RESOURCEUSAGE_SIBLING = 0x00000008,
        RESOURCEUSAGE_ATTACHED = 0x00000010,
        /// <summary>
        /// Evaluates to 0x1 | 0x2 | 0x10 = 0x13, so NOLOCALDEVICE and SIBLING are not included.
        /// </summary>
        RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED),
    }
}
