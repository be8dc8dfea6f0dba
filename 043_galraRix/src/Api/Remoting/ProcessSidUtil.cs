/*
 * Finds the account that owns a running process and returns its SID as a string, using Win32 calls
 * through P/Invoke. GetProcessOwnerByPID opens the process, and GetProcessNativeSID opens its
 * access token. ProcessTokenToSid then reads the token's user and copies the SID into a new
 * unmanaged buffer. That buffer passes to the caller, who must release it with
 * Marshal.FreeHGlobal, as GetProcessOwnerByPID does.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace galraRix.Api.Remoting
{
    internal class ProcessSidUtil
    {
        /// <summary>
        /// Only TokenUser is declared. Its value 1 matches the Win32 enumeration and asks
        /// GetTokenInformation for the token's user SID.
        /// </summary>
        private enum TOKEN_INFORMATION_CLASS
        {
            TokenUser = 1
        }

        public const uint ERROR_INSUFFICIENT_BUFFER = 122;
        public const int TOKEN_QUERY = 0x0008;
        public const uint OPEN_PROCESS_QUERYINFORMATION = 0x00000400;
        public const uint OPEN_PROCESS_READCONTROL = 0x00020000;

        [DllImport("advapi32", SetLastError = true)]
        private static extern bool OpenProcessToken(
                                            IntPtr ProcessHandle,
                                            int DesiredAccess,
                                            ref IntPtr TokenHandle);

        [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetTokenInformation(
                                            IntPtr hToken,
                                            TOKEN_INFORMATION_CLASS tokenInfoClass,
                                            IntPtr TokenInformation,
                                            int tokeInfoLength,
                                            ref int reqLength);

        [DllImport("kernel32")]
        private static extern bool CloseHandle(
                                            IntPtr handle);

        /// <summary>
        /// The layout mirrors the Win32 SID_AND_ATTRIBUTES record so PtrToStructure can read it.
        /// For a TOKEN_USER result, Sid points into the same token information buffer.
        /// </summary>
        public struct _SID_AND_ATTRIBUTES
        {
            public IntPtr Sid;
            public int Attributes;
        }

        private struct TOKEN_USER
        {
            public _SID_AND_ATTRIBUTES User;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenProcess(
                                    UInt32 dwDesiredAccess,
                                    [MarshalAs(UnmanagedType.Bool)]bool bInheritHandle,
                                    Int32 dwProcessId);

        /// <summary>
        /// Throws with the Win32 error code when the token cannot be opened with query rights. On
        /// success, hSid holds a buffer that the caller must free.
        /// </summary>
        public static void GetProcessNativeSID(IntPtr hProcess, out IntPtr hSid)
        {
            IntPtr hToken = IntPtr.Zero;
            hSid = IntPtr.Zero;

            if (OpenProcessToken(hProcess, TOKEN_QUERY, ref hToken))
            {
                ProcessTokenToSid(hToken, out hSid);
            }
            else
                throw new Exception(string.Format("Unable to open process token, errorCode = {0}", Marshal.GetLastWin32Error())); 
        }

        private static void ProcessTokenToSid(IntPtr token, out IntPtr SID)
        {
            IntPtr tokenUserBuffer = Marshal.AllocHGlobal(2);
            SID = IntPtr.Zero;

            try
            {
                int requiredTokenInfoBufferLength = 2;

                // Call the function with invalid sizes in order to get the required buffer sizes
                GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenUser, tokenUserBuffer, requiredTokenInfoBufferLength, ref requiredTokenInfoBufferLength);
                var lastError = Marshal.GetLastWin32Error();
                // ERROR_INSUFFICIENT_BUFFER (122) is the expected result of the undersized first
                // call. The buffer is replaced with one of the reported size and the call is
                // repeated, throwing with the Win32 error if it still fails.
                if (lastError == ERROR_INSUFFICIENT_BUFFER)
                {
                    // The old buffer is freed before the variable is reassigned, so the finally
                    // block releases only the current allocation.
                    Marshal.FreeHGlobal(tokenUserBuffer);
                    tokenUserBuffer = Marshal.AllocHGlobal(requiredTokenInfoBufferLength);


                    if (!GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenUser, tokenUserBuffer, requiredTokenInfoBufferLength, ref requiredTokenInfoBufferLength))
                        throw new Exception(string.Format("Unable to get token user, error = {0}", Marshal.GetLastWin32Error()));
                }

                TOKEN_USER _Tokenuser = (TOKEN_USER)Marshal.PtrToStructure(tokenUserBuffer, typeof(TOKEN_USER));

                // The SID lives inside tokenUserBuffer, which the finally block frees, so its
                // bytes are copied into a separate allocation first.
                IntPtr userSid = _Tokenuser.User.Sid;
                // Byte 1 of a SID holds its sub-authority count. The size is 8 header bytes plus 4
                // bytes per sub-authority, so a SID with 5 sub-authorities takes 8 + 20 = 28
                // bytes.
                int sidLength = 8 + 4 * Marshal.ReadByte(userSid, 1);
                byte[] sidBytes = new byte[sidLength];
                Marshal.Copy(userSid, sidBytes, 0, sidLength);
                SID = Marshal.AllocHGlobal(sidLength);
                Marshal.Copy(sidBytes, 0, SID, sidLength);
            }
            finally
            {
                Marshal.FreeHGlobal(tokenUserBuffer);
            }                    
        }

        /// <summary>
        /// Opens the process with query rights only. OpenProcess returns a null handle on failure,
        /// which the check below catches.
        /// </summary>
        public static string GetProcessOwnerByPID(int pid)
        {
            IntPtr processHandle = OpenProcess(OPEN_PROCESS_QUERYINFORMATION, false, pid);

            if (processHandle.ToInt64() <= 0)
                throw new Exception(string.Format("Unable to find such a process, pid = {0}, error = {1}", pid, Marshal.GetLastWin32Error()));

            try
            {
                IntPtr SID;

                GetProcessNativeSID(processHandle, out SID);

                try
                {
                    // Value, the string form of the SID, is computed before the finally block
                    // frees the native SID buffer.
                    return new SecurityIdentifier(SID).Value;
                }
                finally
                {
                    Marshal.FreeHGlobal(SID);
                }
            }
            finally
            {
                CloseHandle(processHandle);
            }
        }      
        
    }
}
