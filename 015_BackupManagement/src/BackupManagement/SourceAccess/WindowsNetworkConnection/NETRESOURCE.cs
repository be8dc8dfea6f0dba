/*
 * Interop definitions matching the Win32 NETRESOURCE structure and its scope, type and usage
 * enumerations, for passing network resource descriptions to native calls. Sequential layout means
 * the field order must match the native structure exactly.
 */
using static BackupManagement.SourceAccess.WindowsNetworkConnection.RESOURCE_SCOPE;
using static BackupManagement.SourceAccess.WindowsNetworkConnection.RESOURCE_TYPE;
using static BackupManagement.SourceAccess.WindowsNetworkConnection.RESOURCE_USAGE;
using static BackupManagement.SourceAccess.WindowsNetworkConnection.RESOURCE_DISPLAYTYPE;
using System;
using System.Runtime.InteropServices;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    [StructLayout(LayoutKind.Sequential)]
    public struct NETRESOURCE
    {
        /// <summary>
        /// The int-backed enums each marshal as a 4-byte value, lining up with the native DWORD
        /// fields.
        /// </summary>
        public RESOURCE_SCOPE dwScope;
        public RESOURCE_TYPE dwType;
        public RESOURCE_DISPLAYTYPE dwDisplayType;
        public RESOURCE_USAGE dwUsage;
        /// <summary>
        /// The four strings are marshalled as native string pointers; a null string becomes a null
        /// pointer.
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

    [Flags()]
    public enum RESOURCE_SCOPE : int
    {
        RESOURCE_CONNECTED = 0x00000001,
        RESOURCE_GLOBALNET = 0x00000002,
        RESOURCE_REMEMBERED = 0x00000003,
        RESOURCE_RECENT = 0x00000004,
        RESOURCE_CONTEXT = 0x00000005
    }

    [Flags()]
    public enum RESOURCE_TYPE : int
    {
        RESOURCETYPE_ANY = 0x00000000,
        RESOURCETYPE_DISK = 0x00000001,
        RESOURCETYPE_PRINT = 0x00000002,
        RESOURCETYPE_RESERVED = 0x00000008
    }

    [Flags()]
    public enum RESOURCE_USAGE : int
    {
        RESOURCEUSAGE_CONNECTABLE = 0x00000001,
        RESOURCEUSAGE_CONTAINER = 0x00000002,
        RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
        RESOURCEUSAGE_SIBLING = 0x00000008,
        RESOURCEUSAGE_ATTACHED = 0x00000010,
        /// <summary>
        /// 0x13 is CONNECTABLE (0x1) | CONTAINER (0x2) | ATTACHED (0x10).
        /// </summary>
        RESOURCEUSAGE_ALL = 0x00000013
    }
}
