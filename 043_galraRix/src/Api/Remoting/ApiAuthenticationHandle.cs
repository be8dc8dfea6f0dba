/*
 * Identifies the process behind an API caller by watching its kernel handle table.
 * ProcessHandlesHelper reads the system-wide handle list through NtQuerySystemInformation and
 * keeps the entries owned by one process, optionally of one object type. ApiAuthenticationHandle
 * runs a three-call handshake in which StartAuthentication, ProcessAuthentication and
 * EndAuthentication each take a snapshot of the caller's handles. The handshake passes only if the
 * handle id named in the middle call has a type that is in the middle snapshot but in neither the
 * first nor the last, after which the owner SID and process go to
 * TrustedApplicationsManager.CanUseApi. DummyAuthenticationHandle skips all of this and reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Helpers;
using Helpers.Logging;

namespace galraRix.Api.Remoting
{
    class NativeMethods
    {
        [DllImport("ntdll.dll")]
        public static extern uint NtQuerySystemInformation(
            int systemInformationClass, IntPtr systemInformation,
            int systemInformationLength, out int returnLength);

        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(Byte[] destination, IntPtr source, uint length);

        /// <summary>
        /// Packed with no padding, so the marshalled size is 4+1+1+2+4+4 = 16 bytes; GetHandles
        /// uses that size to step from one entry to the next.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SYSTEM_HANDLE_INFORMATION
        {
            public Int32 ProcessId;
            public Byte ObjectTypeNumber;
            public Byte Flags;
            public UInt16 Handle;
            public Int32 ObjectPointer;
            public UInt32 GrantedAccess;
        }

        public const int SystemHandleInformation = 0x10;
        /// <summary>
        /// NTSTATUS returned when the supplied buffer is too small; GetHandles keeps reallocating
        /// for as long as it gets this value.
        /// </summary>
        public const UInt32 STATUS_INFO_LENGTH_MISMATCH = 0xC0000004;
    }

    class ProcessHandle
    {
        private readonly Int64 _handleId;
        private readonly Int32 _handleType;

        public long HandleId
        {
            get { return _handleId; }
        }

        public int HandleType
        {
            get { return _handleType; }
        }

        public ProcessHandle(long handleId, int handleType)
        {
            _handleId = handleId;
            _handleType = handleType;
        }
    }

    class ProcessHandlesHelper
    {
        /// <summary>
        /// Returns the handles owned by processId, or with handleType set only those whose object
        /// type number equals it; each call makes a fresh system-wide query, so two calls give
        /// independent snapshots.
        /// </summary>
        public static List<ProcessHandle> GetHandles(int processId, int? handleType = null)
        {
            var nNeededSize = 0x00010000;
            var ptrHandleBuffer = Marshal.AllocHGlobal(nNeededSize);
            // Each mismatch writes the required size into nNeededSize, so the buffer is freed,
            // reallocated at that size and the query retried; the table can grow between calls, so
            // this may take more than one round.
            while (NativeMethods.NtQuerySystemInformation(
                NativeMethods.SystemHandleInformation, ptrHandleBuffer,
                nNeededSize, out nNeededSize) == NativeMethods.STATUS_INFO_LENGTH_MISMATCH)
            {
                Marshal.FreeHGlobal(ptrHandleBuffer);
                ptrHandleBuffer = Marshal.AllocHGlobal(nNeededSize);
            }

            var ptrCurrentHandle = IntPtr.Zero;

            var pLocalBuffer = new Byte[nNeededSize];
            NativeMethods.CopyMemory(pLocalBuffer, ptrHandleBuffer, (uint)nNeededSize);

            // The buffer starts with the entry count in a pointer-sized field, Int64 on 64-bit and
            // Int32 on 32-bit, and the entries follow right after it at offset 8 or 4.
            Int64 lCount;
            if (Is64Bits())
            {
                lCount = Marshal.ReadInt64(ptrHandleBuffer);
                ptrCurrentHandle = new IntPtr(ptrHandleBuffer.ToInt64() + Marshal.SizeOf(typeof(IntPtr)));
            }
            else
            {
                lCount = Marshal.ReadInt32(ptrHandleBuffer);
                ptrCurrentHandle = new IntPtr(ptrHandleBuffer.ToInt64() + Marshal.SizeOf(typeof(IntPtr)));
            }

            var processHandles = new List<ProcessHandle>();
            for (Int64 lIndex = 0; lIndex < lCount; lIndex++)
            {
                NativeMethods.SYSTEM_HANDLE_INFORMATION struHandle;
                struHandle = new NativeMethods.SYSTEM_HANDLE_INFORMATION();

                if (Is64Bits())
                {
                    struHandle = (NativeMethods.SYSTEM_HANDLE_INFORMATION)Marshal.PtrToStructure(ptrCurrentHandle, struHandle.GetType());
                    // On 64-bit the pointer advances by the 16-byte marshalled size plus 8, a
                    // 24-byte step per entry; on 32-bit the step is 16 bytes.
                    ptrCurrentHandle = new IntPtr(ptrCurrentHandle.ToInt64() + Marshal.SizeOf(struHandle) + 8);
                }
                else
                {
                    struHandle = (NativeMethods.SYSTEM_HANDLE_INFORMATION)Marshal.PtrToStructure(ptrCurrentHandle, struHandle.GetType());
                    ptrCurrentHandle = new IntPtr(ptrCurrentHandle.ToInt64() + Marshal.SizeOf(struHandle));
                }


                // Without handleType every entry of the process is kept; with it the object type
                // number must match as well. Entries of other processes are dropped.
                if (!handleType.HasValue && struHandle.ProcessId == processId)
                    processHandles.Add(new ProcessHandle(struHandle.Handle, struHandle.ObjectTypeNumber));
                else if (handleType.HasValue && struHandle.ProcessId == processId && struHandle.ObjectTypeNumber == (int)handleType)
                    processHandles.Add(new ProcessHandle(struHandle.Handle, struHandle.ObjectTypeNumber));
            }
            Marshal.FreeHGlobal(ptrHandleBuffer);
            return processHandles;
        }

        private static bool Is64Bits()
        {
            return Marshal.SizeOf(typeof(IntPtr)) == 8 ? true : false;

        }
    }

    public class DummyAuthenticationHandle : IApiAuthenticationHandle
    {
        public bool IsAuthenticated
        {
            get { return true; }
        }

        private string _userSid;
        public string UserSid
        {
            get { return _userSid; }
        }

        public void StartAuthentication(int processId)
        {
            _userSid = ProcessSidUtil.GetProcessOwnerByPID(processId);
        }

        public void ProcessAuthentication(int handleId)
        {
            return;
        }

        public void EndAuthentication()
        {
            return;
        }
    }

    class ApiAuthenticationHandle : IApiAuthenticationHandle
    {
        private int _processId;
        private Int64 _handleId;

        private bool _authenticated;
        /// <summary>
        /// Handshake position: 0 idle, 1 after Start, 2 after Process, 3 after a successful End.
        /// Start accepts only 0, so an authenticated instance cannot be restarted.
        /// </summary>
        private int _currentStep;

        /// <summary>
        /// Snapshots from Start and Process, taken before the caller opens the handle it names and
        /// while that handle is expected to be open.
        /// </summary>
        private List<ProcessHandle> _typeBefore;
        private List<ProcessHandle> _typeDuring;

        private string _userSid;

        private readonly TrustedApplicationsManager _trustedApplications;

        public bool IsAuthenticated
        {
            get
            {
                return _authenticated;
            }
        }

        public string UserSid
        {
            get
            {
                return _userSid;
            }
        }

        public ApiAuthenticationHandle(TrustedApplicationsManager applicationsManager)
        {
            _trustedApplications = applicationsManager;
        }

        public void StartAuthentication(int processId)
        {
            IbardLogManager.ApplicationWideLogger.Error(string.Format("API: Start, processId = {0}", processId));
            if (_currentStep != 0)
                throw new InvalidOperationException("Authentication is being processed on this object, cannot start once again.");

            _processId = processId;

            _typeBefore = ProcessHandlesHelper.GetHandles(processId);
            _currentStep++;
        }

        public void ProcessAuthentication(int handleId)
        {
            IbardLogManager.ApplicationWideLogger.Error(string.Format("API: Process, handleId = {0}", handleId));
            if (_currentStep != 1)
                throw new InvalidOperationException("Authentication is not started, start it first.");

            _handleId = handleId;
            _typeDuring = ProcessHandlesHelper.GetHandles(_processId);

            _currentStep++;
        }

        public void EndAuthentication()
        {
            IbardLogManager.ApplicationWideLogger.Error(string.Format("API: End"));
            if (_currentStep != 2)
                throw new InvalidOperationException("Authentication should be almost ended. Start and process first.");

            var typesAfterProcces = ProcessHandlesHelper.GetHandles(_processId);

            // These queries are deferred and run when typesToAuthenticate is enumerated; each
            // yields the type numbers the named handle id had in one snapshot.
            var before = _typeBefore.Where(h => h.HandleId == _handleId).Select(h => h.HandleType);
            var during = _typeDuring.Where(h => h.HandleId == _handleId).Select(h => h.HandleType);
            var after = typesAfterProcces.Where(h => h.HandleId == _handleId).Select(h => h.HandleType);

            // Keeps types seen only in the middle snapshot. Example: handle id 420 absent before,
            // type 37 during, absent after gives {37} and the test passes; if 420 already had type
            // 37 before, the result is empty and the step fails.
            var typesToAuthenticate = during.Where(id => !before.Contains(id) && !after.Contains(id));

            if (!typesToAuthenticate.Any())
            {
                // Resets the counter so a new handshake can begin with StartAuthentication.
                _currentStep = 0;
                throw new InvalidOperationException("Third step of API authentication failed");
            }
            // The owner SID is resolved only after the handle test passes, and it stays set even
            // if the trust check below rejects the caller.
            _userSid = ProcessSidUtil.GetProcessOwnerByPID(_processId);

            IbardLogManager.ApplicationWideLogger.Error(string.Format("API: Process User SID: [{0}]", _userSid));
            if (_trustedApplications.CanUseApi(System.Diagnostics.Process.GetProcessById(_processId), _userSid))
            {
                _authenticated = true;
                // Moves the counter to 3, after which none of the three steps accepts another
                // call.
                _currentStep++;
            }
            else
            {
                throw new SecurityException("Application is not trusted in galraRix. User should manually accept security exception.");
            }
            IbardLogManager.ApplicationWideLogger.Error(string.Format("API: End, OK"));
        }
    }
}
