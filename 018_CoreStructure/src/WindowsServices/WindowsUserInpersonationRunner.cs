/*
 * Finds the access token of a named user's active Windows session through the wtsapi32 session
 * API. GetUserToken enumerates local sessions as WTS_SESSION_INFO_1 records and builds each
 * session's user name with GetUserNameFromSession. For the first active session whose name matches
 * case-insensitively and yields a token, it returns the handle from WTSQueryUserToken. Native
 * buffers are freed in finally blocks, and the returned handle belongs to the caller.
 */
using Microsoft.Win32.SafeHandles;
using NLog;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace CoreStructure.WindowsServices
{
    public static class WindowsUserInpersonationRunner
    {
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSEnumerateSessionsEx(
                IntPtr hServer,
                ref int Level,
                int Filter,
                out IntPtr ppSessionInfo,
                out int Count);

        [DllImport("wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSQueryUserToken(uint sessionId, out SafeAccessTokenHandle token);

        [DllImport("Wtsapi32.dll")]
        static extern bool WTSQuerySessionInformation(
            System.IntPtr hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out System.IntPtr ppBuffer,
            out int pBytesReturned);

        /// <summary>
        /// Values must match the native WTS_INFO_CLASS numbering, since they are passed straight to
        /// WTSQuerySessionInformation.
        /// </summary>
        private enum WTS_INFO_CLASS
        {
            WTSUserName = 5,
            WTSDomainName = 7
        }

        /// <summary>
        /// Members take their implicit values from 0 in native order, which is how PtrToStructure
        /// maps the State field.
        /// </summary>
        public enum WTS_CONNECTSTATE_CLASS
        {
            WTSActive,
            WTSConnected,
            WTSConnectQuery,
            WTSShadow,
            WTSDisconnected,
            WTSIdle,
            WTSListen,
            WTSReset,
            WTSDown,
            WTSInit
        }

        /// <summary>
        /// Field order and types must match the native level-1 record, because each record is read
        /// field by field from the returned array.
        /// </summary>
        public struct WTS_SESSION_INFO_1
        {
            public Int32 ExecEnvId;
            public WTS_CONNECTSTATE_CLASS State;
            public Int32 SessionId;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pSessionName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pHostName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pUserName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDomainName;
            public Int32 Flags;
        }

        private static string GetUserNameFromSession(int sessionId)
        {
            IntPtr buffer = IntPtr.Zero;
            int bytesReturned;
            string username = null;
            string domain = null;

            try
            {
                // A byte count above 1 means more than the terminator came back, so empty names
                // are skipped.
                if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WTS_INFO_CLASS.WTSUserName, out buffer, out bytesReturned) && bytesReturned > 1)
                {
                    username = Marshal.PtrToStringAnsi(buffer);
                    WTSFreeMemory(buffer);
                    // Freed and reset at once, so the buffer can be reused for the domain query
                    // and finally does not free it twice.
                    buffer = IntPtr.Zero;
                }

                if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WTS_INFO_CLASS.WTSDomainName, out buffer, out bytesReturned) && bytesReturned > 1)
                {
                    domain = Marshal.PtrToStringAnsi(buffer);
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    WTSFreeMemory(buffer);
                }
            }

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(domain))
                return domain + "\\" + username;
            return username ?? "Unknown";
        }

        public static SafeAccessTokenHandle GetUserToken(string username, ILogger logger)
        {
            IntPtr sessionsPtr = IntPtr.Zero;
            // Passed by reference as the level, where 1 asks for WTS_SESSION_INFO_1 records;
            // IntPtr.Zero as the server selects the local machine.
            int count = 1;

            try
            {
                if (!WTSEnumerateSessionsEx(IntPtr.Zero, ref count, 0, out sessionsPtr, out int sessionCount))
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "WTSEnumerateSessionsEx failed");

                var dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO_1));

                for (int i = 0; i < sessionCount; i++)
                {
                    // Records lie back to back, so record i starts i times the struct size past
                    // the array start.
                    IntPtr sessionInfoPtr = IntPtr.Add(sessionsPtr, i * dataSize);
                    WTS_SESSION_INFO_1 sessionInfo = Marshal.PtrToStructure<WTS_SESSION_INFO_1>(sessionInfoPtr);
                    string userName = GetUserNameFromSession(sessionInfo.SessionId);
                    logger.Info("{message} {userName}", "Found user", userName);

                    if (sessionInfo.State == WTS_CONNECTSTATE_CLASS.WTSActive &&
                        string.Equals(username, userName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!WTSQueryUserToken((uint)sessionInfo.SessionId, out SafeAccessTokenHandle userToken))
                        {
                            int errorCode = Marshal.GetLastWin32Error();
                            logger.Warn("{message} {userName} {errorCode}", "Error while getting token", userName, errorCode);
                            // A failed token query is logged, and the loop goes on to any later
                            // matching session.
                            continue;
                        }

                        return userToken;
                    }
                }

                // Reached when no active session matches or every matching token query failed.
                throw new Exception("Cannot find active user session");
            }
            finally
            {
                if (sessionsPtr != IntPtr.Zero)
                    WTSFreeMemory(sessionsPtr);
            }
        }
    }
}
