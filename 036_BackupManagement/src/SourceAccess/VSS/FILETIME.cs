/*
 * Sequential-layout Win32 FILETIME: a 64-bit time split into low and high 32-bit halves.
 */
using System.Runtime.InteropServices;

namespace BackupManagement.SourceAccess.VSS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }
}
