/*
 * Wraps the Win32 calls used to reach network shares: logon and impersonation through advapi32,
 * adding, cancelling and listing share connections through mpr.dll, and a managed empty-folder
 * check. ConnectToRemote and DisconnectRemote take an SmbLocalPath, trim its trailing backslashes
 * and return the raw Win32 result code. GetConnections enumerates the session's connected disk
 * resources and keeps those on one server. No state is kept between calls, and GetConnections
 * releases its buffer and enumeration handle before it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GarraNia.Paths.LocalPaths;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    /// <summary>
    /// The Win32 calls of the network-share connections (mpr.dll), logon and impersonation, and the
    /// empty-folder check of the source connections.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// On success phToken holds a token that the caller must release with CloseHandle;
        /// dwLogonType and dwLogonProvider take the Win32 LOGON32_* values.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        /// <summary>
        /// Ends the impersonation begun by ImpersonateLoggedOnUser, so it must run on the thread
        /// that impersonated.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool RevertToSelf();

        /// <summary>
        /// True only for an existing directory with no entries, as the shell's PathIsDirectoryEmpty
        /// answers; written in managed code so that local folders work on every system.
        /// </summary>
        public static bool PathIsDirectoryEmpty(string path)
        {
            // A missing path gives false without enumerating anything, and Any stops at the first
            // entry, so a large folder is never listed in full.
            return Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Makes WNetAddConnection2 skip remembering the connection for reconnection at the next
        /// logon.
        /// </summary>
        private const int CONNECT_TEMPORARY = 0x00000004;

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUserName, int dwFlags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string lpName, int dwFlags, bool fForce);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetOpenEnum(RESOURCE_SCOPE dwScope, RESOURCE_TYPE dwType, RESOURCE_USAGE dwUsage, IntPtr lpNetResource, out IntPtr lphEnum);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetEnumResource(IntPtr hEnum, ref int lpcCount, IntPtr lpBuffer, ref int lpBufferSize);

        [DllImport("mpr.dll")]
        private static extern int WNetCloseEnum(IntPtr hEnum);

        /// <summary>
        /// Connects the share with the given account (empty strings: the current one); returns the
        /// Win32 result code, 0 on success.
        /// </summary>
        public static int ConnectToRemote(SmbLocalPath share, string user, string password)
        {
            // The remote name loses its trailing backslashes, so \\srv\share\ becomes \\srv\share,
            // the form mpr expects.
            NETRESOURCE resource = new NETRESOURCE
            {
                dwType = RESOURCE_TYPE.RESOURCETYPE_DISK,
                lpRemoteName = share.FullPath.TrimEnd('\\')
            };
            // An empty user or password becomes null, so Windows uses the current user's name and
            // default password instead of an empty one.
            return WNetAddConnection2(ref resource, string.IsNullOrEmpty(password) ? null : password,
                string.IsNullOrEmpty(user) ? null : user, CONNECT_TEMPORARY);
        }

        public static int DisconnectRemote(SmbLocalPath share, bool force)
        {
            // Flags 0 leave the user profile untouched; force true drops the connection even while
            // files on it are open.
            return WNetCancelConnection2(share.FullPath.TrimEnd('\\'), 0, force);
        }

        /// <summary>
        /// The connected disk resources whose remote name lies on the given server.
        /// </summary>
        public static IEnumerable<SmbLocalPath> GetConnections(SmbLocalPath serverName)
        {
            List<SmbLocalPath> connections = new List<SmbLocalPath>();
            // The trailing separator keeps out other servers with the same prefix: \\srv and
            // \\srv\ both give \\srv\, which matches \\srv\data but not \\srv2\data.
            string server = serverName.FullPath.TrimEnd('\\') + "\\";
            IntPtr hEnum;
            // A failure to open the enumeration yields an empty list, not an error.
            if (WNetOpenEnum(RESOURCE_SCOPE.RESOURCE_CONNECTED, RESOURCE_TYPE.RESOURCETYPE_DISK, 0, IntPtr.Zero, out hEnum) != 0)
                return connections;
            int bufferSize = 16384;
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            try
            {
                while (true)
                {
                    // Setting count to -1 asks for as many entries as fit, and on return it holds
                    // the number written. size is reset on each pass because the call can change
                    // it.
                    int count = -1;
                    int size = bufferSize;
                    // A non-zero result, meaning no more items or any error, ends the loop, and
                    // the entries gathered so far are kept.
                    if (WNetEnumResource(hEnum, ref count, buffer, ref size) != 0)
                        break;
                    for (int i = 0; i < count; i++)
                    {
                        // Entries lie back to back from the start of the buffer, so entry i sits
                        // at i times the struct size. Their strings must be read before the buffer
                        // is refilled or freed.
                        IntPtr item = new IntPtr(buffer.ToInt64() + i * Marshal.SizeOf(typeof(NETRESOURCE)));
                        NETRESOURCE resource = (NETRESOURCE)Marshal.PtrToStructure(item, typeof(NETRESOURCE));
                        if (resource.lpRemoteName != null && resource.lpRemoteName.StartsWith(server, StringComparison.OrdinalIgnoreCase))
                            connections.Add(new SmbLocalPath(resource.lpRemoteName));
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                // Runs even when marshalling throws, so both the buffer and the enumeration handle
                // are released.
                WNetCloseEnum(hEnum);
            }
            return connections;
        }
    }
}
