/*
 * Declares the kernel32 entry points the shadow-copy code needs for four jobs: opening a file by
 * path, reading its three timestamps through that handle, closing the handle, and resolving a
 * mount point to its volume name. Each call reports failure through its return value. Because
 * SetLastError is set, the cause can then be read with Marshal.GetLastWin32Error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BackupManagement.SourceAccess.VSS
{
    /// <summary>
    /// The Win32 calls of the shadow-copy code: file handles and times inside a snapshot and the
    /// volume name of a mount point.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFile(string lpFileName,
            [MarshalAs(UnmanagedType.U4)] FileAccess dwDesiredAccess,
            [MarshalAs(UnmanagedType.U4)] FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            [MarshalAs(UnmanagedType.U4)] FileMode dwCreationDisposition,
            [MarshalAs(UnmanagedType.U4)] FileAttributes dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GetFileTime(IntPtr hFile, ref FILETIME lpCreationTime, ref FILETIME lpLastAccessTime, ref FILETIME lpLastWriteTime);

        /// <summary>
        /// The mount point must end with a backslash, and cchBufferLength is the StringBuilder's
        /// capacity in characters.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, StringBuilder lpszVolumeName, int cchBufferLength);
    }
}
