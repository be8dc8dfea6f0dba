using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Synchronization.PassiveObservers.UsnReader
{
    /// <summary>
    /// The class for determining file paths based on file reference numbers (FRN).
    /// </summary>
    internal class FilePathCache : IDisposable
    {
        private readonly IntPtr _volumeHandle;
        /// <summary>
        /// In bytes: a 4-byte length plus up to 254 UTF-16 characters of name.
        /// </summary>
        private const int MaxPathLength = 512;

        /// <summary>
        /// One name buffer is shared by all lookups. The lock below keeps two queries from writing
        /// into it at once.
        /// </summary>
        private readonly IntPtr fileNameBufferPtr;
        /// <summary>
        /// Maps a reference number to a path relative to the volume root. A null value records a
        /// failed lookup, so it is never retried.
        /// </summary>
        private readonly Dictionary<UInt64, string> _cache = new Dictionary<UInt64, string>();
        private readonly Dictionary<UInt64, int> _calls = new Dictionary<UInt64, int>();
        /// <summary>
        /// Guards both dictionaries and the shared name buffer.
        /// </summary>
        private readonly object _cacheLock = new object();

        private readonly string _unslashedRootPath;

        /// <summary>
        /// Initializes new instance of the <see cref="FilePathCache"/> class using given volume handle and root path.
        /// </summary>
        /// <param name="volumeHandle">
        /// The handle of the volume containing file system objects for which paths will be resolved. The volume must contain
        /// NTFS file system.
        /// </param>
        /// <param name="unslashedRootPath">
        /// The path of the root directory of the volume. Must not end with directory separator character.
        /// </param>
        public FilePathCache(IntPtr volumeHandle, string unslashedRootPath)
        {
            _volumeHandle = volumeHandle;
            fileNameBufferPtr = Marshal.AllocHGlobal(MaxPathLength);
            _unslashedRootPath = unslashedRootPath;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Marshal.FreeHGlobal(fileNameBufferPtr);
        }

        /// <summary>
        /// Appends the path of the file determined by given <paramref name="fileReferenceNumber"/>, relative to the
        /// volume root, to <paramref name="stringBuilder"/>, or sets it to <c>null</c> when the path cannot be determined.
        /// </summary>
        protected void GetFilePathDirect(ulong fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            // The cache check, the native open and the name query all run under one lock.
            lock (_cacheLock)
            {
                if (_cache.ContainsKey(fileReferenceNumber))
                {
                    // A cached failure nulls the caller's builder, just as a fresh failure does.
                    if (_cache[fileReferenceNumber] == null)
                    {
                        stringBuilder = null;
                    }
                    else stringBuilder.Append(_cache[fileReferenceNumber]);
                    return;
                }

                // This is 8 for a ulong. With FILE_OPEN_BY_FILE_ID, the UNICODE_STRING carries the
                // raw 8-byte reference number instead of text.
                ushort size = (ushort) Marshal.SizeOf(fileReferenceNumber);
                IntPtr fileNameBuffer = Marshal.AllocHGlobal(size);
                Marshal.WriteInt64(fileNameBuffer, (long)fileReferenceNumber);

                UNICODE_STRING fileId;
                fileId.Length = size;
                fileId.MaximumLength = size;
                fileId.Buffer = fileNameBuffer;

                IntPtr objectNamePointer = Marshal.AllocHGlobal(Marshal.SizeOf(fileId));
                Marshal.StructureToPtr(fileId, objectNamePointer, true);

                var objAttributes = new OBJECT_ATTRIBUTES();

                // When opening a file with a relative object address (such as below), the open file must be case insensitive or we get an invalid parameter exception
                objAttributes.ObjectName = objectNamePointer;
                objAttributes.Attributes = NativeMethods.OBJ_CASE_INSENSITIVE;
                objAttributes.Length = Marshal.SizeOf(objAttributes);
                // The reference number is resolved relative to this volume handle.
                objAttributes.RootDirectory = _volumeHandle;
                objAttributes.SecurityDescriptor = IntPtr.Zero;
                objAttributes.SecurityQualityOfService = IntPtr.Zero;

                IntPtr objectAttributesPointer = Marshal.AllocHGlobal(Marshal.SizeOf(objAttributes));
                Marshal.StructureToPtr(objAttributes, objectAttributesPointer, true);

                IO_STATUS_BLOCK ioStatus = new IO_STATUS_BLOCK();
                long fakeAlloc = 0;
                // FILE_OPEN opens only an existing object and never creates one.
                int error = NativeMethods.NtCreateFile(out IntPtr hFile, FileAccess.Read, ref objAttributes, ref ioStatus, 
                    ref fakeAlloc, 0, 
                    FileShare.ReadWrite, NativeMethods.FILE_OPEN, NativeMethods.FILE_OPEN_BY_FILE_ID | NativeMethods.FILE_OPEN_FOR_BACKUP_INTENT, IntPtr.Zero, 0);

                if (error != 0)
                {
                    Marshal.FreeHGlobal(fileNameBuffer);
                    Marshal.FreeHGlobal(objectNamePointer);
                    Marshal.FreeHGlobal(objectAttributesPointer);

                    // Failures are cached as null, so later calls for the same number return null
                    // without another system call.
                    _cache.Add(fileReferenceNumber, null);
                    _calls.Add(fileReferenceNumber, 1);

                    stringBuilder = null;
                    return;
                }

                IntPtr nameBuffer = fileNameBufferPtr;
                IntPtr largeBuffer = IntPtr.Zero;
                error =  NativeMethods.NtQueryInformationFile(hFile, ref ioStatus, fileNameBufferPtr, MaxPathLength, NativeMethods.FILE_NAME_INFORMATION);
                // A name too long for the shared buffer is queried again into a buffer sized for
                // the largest name a UNICODE_STRING can carry.
                if (error == unchecked((int)0x80000005))
                {
                    const int LongNameBufferLength = 4 + ushort.MaxValue;
                    largeBuffer = Marshal.AllocHGlobal(LongNameBufferLength);
                    nameBuffer = largeBuffer;
                    error = NativeMethods.NtQueryInformationFile(hFile, ref ioStatus, largeBuffer, LongNameBufferLength, NativeMethods.FILE_NAME_INFORMATION);
                }
                if (error != 0)
                {
                    Marshal.FreeHGlobal(largeBuffer);
                    Marshal.FreeHGlobal(fileNameBuffer);
                    Marshal.FreeHGlobal(objectNamePointer);
                    Marshal.FreeHGlobal(objectAttributesPointer);
                    NativeMethods.CloseHandle(hFile);

                    _cache.Add(fileReferenceNumber, null);
                    _calls.Add(fileReferenceNumber, 1);

                    stringBuilder = null;
                    return;
                }

                var p = nameBuffer;
                // The first 4 bytes give the name length in bytes, so a length of 20 means 10
                // characters. The name is the path from the volume root, starting with a
                // separator, for example "\Users\Docs".
                int len = Marshal.ReadInt32(p);
                
                NativeMethods.IncreasePointer(ref p, 4);
    
                string returnValue = Marshal.PtrToStringUni(p, len / 2);
                Marshal.FreeHGlobal(largeBuffer);

                stringBuilder.Append(returnValue);

                Marshal.FreeHGlobal(fileNameBuffer);
                Marshal.FreeHGlobal(objectNamePointer);
                Marshal.FreeHGlobal(objectAttributesPointer);
                NativeMethods.CloseHandle(hFile);

                // A successful lookup is cached for every later request on this instance.
                _cache.Add(fileReferenceNumber, returnValue);
                _calls.Add(fileReferenceNumber, 1);
            }
        }

        /// <summary>
        /// Returns path of file [or directory] determined by its given <paramref name="fileReferenceNumber"/> relative
        /// to the root directory given in constructor during initialization.
        /// </summary>
        public void GetFilePath(ulong fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            GetFilePathDirect(fileReferenceNumber, ref stringBuilder);
        }

        /// <summary>
        /// Returns path of file [or directory] determined by its given <paramref name="fileReferenceNumber"/> relative
        /// to the root directory given in constructor during initialization, with root added.
        /// </summary>
        public void GetRootedFilePath(ulong fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            // The root is appended before the lookup. If the lookup fails, the builder is nulled
            // and the root is lost with it.
            stringBuilder.Append(_unslashedRootPath);
            GetFilePath(fileReferenceNumber, ref stringBuilder);
        }
    }
}
