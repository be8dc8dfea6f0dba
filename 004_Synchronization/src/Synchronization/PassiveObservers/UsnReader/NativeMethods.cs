/*
 * Declares the Win32 and native NT entry points used to open a volume, send device-control
 * requests and open and name files by ID, plus the constants they take. PerformDeviceIOControl
 * wraps DeviceIoControl and marshals structure arguments through unmanaged memory. IncreasePointer
 * does the raw pointer arithmetic used to walk native buffers.
 */
namespace Synchronization.PassiveObservers.UsnReader
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        public const int FSCTL_QUERY_USN_JOURNAL = 0x900F4;
        public const int FSCTL_CREATE_USN_JOURNAL = 0x900e7;
        public const int FSCTL_DELETE_USN_JOURNAL = 0x900f8;
        public const int FSCTL_READ_USN_JOURNAL = 0x900bb;
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_ACCESS_DENIED = 5;
        public const int ERROR_FILE_NOT_FOUND = 2;
        public const int ERROR_PATH_NOT_FOUND = 3;
        public const int ERROR_INVALID_FUNCTION = 1;
        public const int ERROR_INVALID_PARAMETER = 87;
        public const int ERROR_JOURNAL_NOT_ACTIVE = 1179;
        public const int ERROR_JOURNAL_DELETE_IN_PROGRESS = 1178;
        public const int ERROR_INVALID_NAME = 123;

        #region [ Native Methods ]

        /// <summary>
        /// Returns an NTSTATUS, zero on success, and callers test this return value directly
        /// instead of the last Win32 error.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "NtQueryInformationFile", SetLastError = true, ExactSpelling = true)]
        public static extern Int32 NtQueryInformationFile(
            IntPtr fileHandle,
            ref IO_STATUS_BLOCK IoStatusBlock,
            IntPtr pInfoBlock,
            UInt32 length,
            Int32 fileInformation);

        /// <summary>
        /// Flags and values for NtCreateFile and NtQueryInformationFile when a file is opened by
        /// its reference number and asked for its name.
        /// </summary>
        public const UInt32 FILE_OPEN_FOR_BACKUP_INTENT = 0x00004000;
        public const UInt32 FILE_OPEN_BY_FILE_ID = 0x00002000;
        public const UInt32 FILE_OPEN = 0x00000001;
        public const Int32 FILE_NAME_INFORMATION = 9;
        public const UInt32 OBJ_CASE_INSENSITIVE = 0x00000040;

        /// <summary>
        /// Given FILE_OPEN_BY_FILE_ID, the object name holds the 8-byte reference number and
        /// RootDirectory holds the volume handle, so the file is opened relative to that volume.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "NtCreateFile", SetLastError = true, ExactSpelling = true)]
        public static extern Int32 NtCreateFile(
            out IntPtr handle,
            FileAccess access,
            ref OBJECT_ATTRIBUTES objectAttributes,
            ref IO_STATUS_BLOCK ioStatus,
            ref long allocSize,
            uint fileAttributes,
            FileShare share,
            uint createDisposition,
            uint createOptions,
            IntPtr eaBuffer,
            uint eaLength
        );

        [DllImport("kernel32.dll", SetLastError = true, EntryPoint = "DeviceIoControl", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool DeviceIoControl(
            IntPtr hDevice,
            uint dwIoControlCode,
            IntPtr lpInBuffer,
            uint nInBufferSize,
            IntPtr lpOutBuffer,
            uint nOutBufferSize,
            out uint lpBytesReturned,
            IntPtr lpOverlapped);

        /// <summary>
        /// Returns INVALID_HANDLE_VALUE on failure, and because SetLastError is true the cause can
        /// be read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "CreateFile")]
        public static extern IntPtr CreateFile(
            string lpFileName,
            FileAccess dwDesiredAccess,
            FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            CreationDisposition dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile
        );

        [DllImport("kernel32.dll", SetLastError = true, EntryPoint = "CloseHandle")]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("Kernel32.dll", EntryPoint = "RtlZeroMemory")]
        public static extern void ZeroMemory(IntPtr dest, IntPtr size);

        #endregion

        #region [ Helpers ]

        /// <summary>
        /// Advances by the marshalled size of the type, such as 8 bytes for Int64; the arithmetic
        /// goes through a 64-bit value, so it works for both pointer widths.
        /// </summary>
        public static void IncreasePointer(ref IntPtr currentPointer, Type type)
        {
            currentPointer = new IntPtr(currentPointer.ToInt64() + Marshal.SizeOf(type));
        }

        public static void IncreasePointer(ref IntPtr currentPointer, int size)
        {
            currentPointer = new IntPtr(currentPointer.ToInt64() + size);
        }

        /// <summary>
        /// Copies a non-null input structure into unmanaged memory, sends the request, and returns
        /// 0 on success or the last Win32 error otherwise. receivedBytes is set from the call even
        /// when it fails.
        /// </summary>
        public static int PerformDeviceIOControl(IntPtr deviceHandle, uint controlCode, object bufferIn, IntPtr bufferOutPtr, int bufferOutSize, out int receivedBytes)
        {
            receivedBytes = 0;

            IntPtr bufferInPtr = IntPtr.Zero;

            int bufferInSize = 0;
            try
            {
                if (bufferIn != null)
                {
                    bufferInSize = Marshal.SizeOf(bufferIn);
                    bufferInPtr = Marshal.AllocHGlobal(bufferInSize);
                    // StructureToPtr is called with fDeleteOld true, which releases whatever the
                    // memory held before; zeroing the new allocation first makes that release
                    // harmless.
                    ZeroMemory(bufferInPtr, new IntPtr(bufferInSize));
                    Marshal.StructureToPtr(bufferIn, bufferInPtr, true);
                }

                bool result = DeviceIoControl(
                    deviceHandle,
                    controlCode,
                    bufferInPtr,
                    (uint)bufferInSize,
                    bufferOutPtr,
                    (uint)bufferOutSize,
                    out var bytesReturned,
                    IntPtr.Zero);

                receivedBytes = (int)bytesReturned;

                if (!result)
                {
                    // The error is read right after the call so that no other interop call can
                    // overwrite it.
                    return Marshal.GetLastWin32Error();
                }

                return 0;
            }
            finally
            {
                // The input copy is released whether the call succeeds, fails or throws.
                if (bufferInPtr != IntPtr.Zero) Marshal.FreeHGlobal(bufferInPtr);
            }
        }

        /// <summary>
        /// Sizes and zeroes an output buffer from the boxed structure in bufferOut. On success
        /// bufferOut is replaced with a new box read back from that memory; on failure it is left
        /// as given. A null bufferOut sends no output buffer and nothing is read back.
        /// </summary>
        public static int PerformDeviceIOControl(IntPtr deviceHandle, uint controlCode, object bufferIn, ref object bufferOut)
        {
            IntPtr bufferOutPtr = IntPtr.Zero;

            int bufferOutSize = 0;
            try
            {
                if (bufferOut != null)
                {
                    bufferOutSize = Marshal.SizeOf(bufferOut);
                    bufferOutPtr = Marshal.AllocHGlobal(bufferOutSize);
                    ZeroMemory(bufferOutPtr, new IntPtr(bufferOutSize));
                }

                int result = PerformDeviceIOControl(deviceHandle, controlCode, bufferIn, bufferOutPtr, bufferOutSize, out var _);
                if (result != NativeMethods.ERROR_SUCCESS)
                {
                    return result;
                }

                if (bufferOutPtr != IntPtr.Zero)
                {
                    // Using bufferOut.GetType() keeps the caller's structure type, so the caller
                    // can cast the result back to it.
                    bufferOut = Marshal.PtrToStructure(bufferOutPtr, bufferOut.GetType());
                }

                return result;
            }
            finally
            {
                if (bufferOutPtr != IntPtr.Zero) Marshal.FreeHGlobal(bufferOutPtr);
            }
        }

        #endregion
    }
}
