/*
 * Opens an NTFS volume as a device, checks its change journal, and reads journal records in
 * chunks. Each record is wrapped in a UsnRecord, tested with the filter and, if it matches, passed
 * to a callback. The constructors open the handle through Initialize, which probes the journal
 * with QueryJournal. ReadJournal, CreateJournal and QueryJournal then send control codes on that
 * handle through NativeMethods.PerformDeviceIOControl, and TranslateToException turns failure
 * codes into exceptions.
 */
namespace Synchronization.PassiveObservers.UsnReader
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Models;

    /// <summary>
    /// Provides a handy mechanism to read Update Sequence Number (USN) journal from NTFS volume.
    /// </summary>
    internal class UsnJournalReader : IDisposable
    {
        private IntPtr _volumeHandle = IntPtr.Zero;
        private readonly string _unslashedRoot;

        public delegate void UsnJournalReadingCallback(UsnRecord extendedRecord);

        public UsnJournalReader(DriveInfo driveInfo)
        {
            // For a drive rooted at C:\ this trims to C: and builds the device name \\.\C:, the
            // form CreateFile takes for a volume.
            string unslashedRoot = driveInfo.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
            string volumeName = "\\\\.\\" + unslashedRoot;
            _unslashedRoot = (unslashedRoot);
            Initialize(volumeName);
        }

        /// <summary>
        /// The root must already lack a trailing separator, because it is used unchanged for the
        /// device name and as the prefix of rooted paths.
        /// </summary>
        public UsnJournalReader(string unslashedRoot)
        {
            _unslashedRoot = unslashedRoot;
            Initialize("\\\\.\\" + unslashedRoot);
        }

        private void Initialize(string volumeName)
        {
            _volumeHandle = NativeMethods.CreateFile(volumeName,
                    FileAccess.ReadWrite,
                    FileShare.ReadWrite,
                    IntPtr.Zero,
                    CreationDisposition.OpenExisting,
                    0,
                    IntPtr.Zero);

            // A failed CreateFile returns INVALID_HANDLE_VALUE, which is -1, so the handle is
            // negative; it is reset to zero before throwing, so Dispose will not try to close it.
            if (_volumeHandle.ToInt64() < 0)
            {
                _volumeHandle = IntPtr.Zero;
                int nativeErrorCode = Marshal.GetLastWin32Error();
                // Name-related codes become NotSuchDeviceException, access denied becomes
                // DeviceAccessDeniedException, and any other code becomes
                // UnexpectedErrorException.
                switch (nativeErrorCode)
                {
                    case NativeMethods.ERROR_FILE_NOT_FOUND:
                    case NativeMethods.ERROR_PATH_NOT_FOUND:
                    case NativeMethods.ERROR_INVALID_NAME:
                        throw new NotSuchDeviceException(nativeErrorCode, "CreateFile");

                    case NativeMethods.ERROR_ACCESS_DENIED:
                        throw new DeviceAccessDeniedException(nativeErrorCode, "CreateFile");

                    default:
                        throw new UnexpectedErrorException(nativeErrorCode, "CreateFile");
                }
            }

            // An unsupported volume fails here with its handle closed. Other journal errors, such
            // as an inactive journal, are swallowed, so the reader still opens with a valid handle
            // and CreateJournal can be called on it.
            try
            {
                var result = this.QueryJournal();
            }
            catch (JournalNotSupportedException)
            {
                NativeMethods.CloseHandle(_volumeHandle);
                _volumeHandle = IntPtr.Zero;
                throw;
            }
            catch (UsnJournalReaderException)
            {

            }
        }

        public void Dispose()
        {
            if (_volumeHandle != IntPtr.Zero)
            {
                NativeMethods.CloseHandle(_volumeHandle);
            }
        }

        /// <summary>
        /// Reads NTFS volume's change journal records, applies given <paramref name="filter"/> to them and calls
        /// <paramref name="callback"/> for every matching record.
        /// </summary>
        /// <param name="callback">
        /// The delegate that is called for every matching <seealso cref="UsnRecord"/> entry.
        /// </param>
        /// <param name="filter">
        /// The filter to apply to matching entries.
        /// </param>
        /// <returns>
        /// The USN of the first record read, or <see cref="long.MaxValue"/> when no record was read.
        /// </returns>
        public long ReadJournal(UsnJournalReadingCallback callback, UsnFilter filter)
        {
            // counts some execution metrics
            var statistics = new UsnJournalStatistics();
            return ReadJournal(callback, filter, statistics);
        }

        /// <summary>
        /// BytesReceived grows by every chunk's byte count, failed reads included. EntriesReceived
        /// is set once at the end to the number of records parsed, matched or not.
        /// </summary>
        public long ReadJournal(UsnJournalReadingCallback callback, UsnFilter filter, UsnJournalStatistics statistics)
        {
            // The journal is queried again on each call; its FirstUsn, NextUsn and UsnJournalID
            // fix the default start, the end bound and the journal identity for the whole read.
            UsnJournalData journalInfo = this.QueryJournal();
            int defaultBufferSize = 1024 * 1024;
            // One 1 MiB buffer is reused for every chunk and released in the finally block, even
            // if reading throws.
            IntPtr buffer = Marshal.AllocHGlobal(defaultBufferSize);

            try
            {
                long startUsn = filter.StartFrom ?? journalInfo.FirstUsn;
                long returnedAmount = 0;

                long maxAmount = filter.MaxAmount ?? long.MaxValue;

                // A null Reasons sets all 32 mask bits, so records for every reason are returned.
                uint reasonMask = (filter.Reasons == null ? UInt32.MaxValue : (uint) filter.Reasons);

                long? untilFile = null;

                READ_USN_JOURNAL_DATA ctrlData = new READ_USN_JOURNAL_DATA
                {
                       ReasonMask = reasonMask,
                       ReturnOnlyOnClose = 0,
                       Timeout = 0,
                       BytesToWaitFor = 0,
                       StartUsn = startUsn,
                       UsnJournalID = journalInfo.UsnJournalID,
                };

                FilePathCache filePathCache = new FilePathCache(_volumeHandle, _unslashedRoot);
                long counter = 0;

                // Reading stops when the next start USN reaches the NextUsn seen at the start of
                // the call, or once maxAmount matches have been delivered.
                while (startUsn < journalInfo.NextUsn && returnedAmount < maxAmount)
                {
                    // Update usn to last read position
                    ctrlData.StartUsn = startUsn;

                    // Each chunk's output starts with an 8-byte USN for the next request, followed
                    // by packed USN_RECORD entries.
                    int errorCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_READ_USN_JOURNAL, ctrlData, buffer, defaultBufferSize, out int bytesRead);

                    statistics.BytesReceived += bytesRead;
                    if (errorCode != NativeMethods.ERROR_SUCCESS)
                    {
                        throw new UnableToReadJournal(errorCode, "PerformDeviceIOControl");
                    }

                    IntPtr currentBuffer = buffer;
                    startUsn = Marshal.ReadInt64(currentBuffer);

                    NativeMethods.IncreasePointer(ref currentBuffer, typeof(Int64));

                    // The loop runs while at least one fixed-size record header remains; a chunk
                    // of only 8 bytes leaves 0 bytes after the header, so no record is parsed.
                    while (bytesRead - (currentBuffer.ToInt64() - buffer.ToInt64()) + 1 > Marshal.SizeOf(typeof(USN_RECORD)))
                    {
                        counter++;
                        UsnRecord usnEntry = new UsnRecord(currentBuffer, filePathCache);
                        // RecordLength covers the whole record, including its variable-length file
                        // name, so advancing by it lands on the next record.
                        NativeMethods.IncreasePointer(ref currentBuffer, (int)usnEntry.RecordSize);

                        // This is taken from the first parsed record before filtering, so the
                        // return value reflects where reading began, not the first match.
                        untilFile ??= usnEntry.Usn;

                        bool isMatched = filter.Match(usnEntry);

                        if (!isMatched)
                            continue;

                        // After maxAmount is reached, the rest of the current chunk is still
                        // parsed and counted but not delivered. Records past StopAt are skipped
                        // without ending the read.
                        if (returnedAmount >= maxAmount || (filter.StopAt != null && filter.StopAt < usnEntry.Usn))
                            continue;

                        callback(usnEntry);

                        returnedAmount++;
                    }
                }

                statistics.EntriesReceived = counter;
                return untilFile ?? long.MaxValue;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        #region [ Private Methods ]

        /// <summary>
        /// ERROR_SUCCESS returns normally; ERROR_INVALID_PARAMETER ends up as the same
        /// UnexpectedErrorException as any unlisted code.
        /// </summary>
        private static void TranslateToException(int errorCode, string phase)
        {
            switch (errorCode)
            {
                case NativeMethods.ERROR_SUCCESS:
                    break;
                case NativeMethods.ERROR_INVALID_FUNCTION:
                    throw new JournalNotSupportedException(errorCode, phase);
                case NativeMethods.ERROR_JOURNAL_DELETE_IN_PROGRESS:
                    throw new JournalDeleteInProgressException(errorCode, phase);
                case NativeMethods.ERROR_JOURNAL_NOT_ACTIVE:
                    throw new JournalNotActiveException(errorCode, phase);

                case NativeMethods.ERROR_INVALID_PARAMETER:
                    throw new UnexpectedErrorException(errorCode, phase);

                default:
                    throw new UnexpectedErrorException(errorCode, phase);
            }
        }

        public UsnJournalData CreateJournal(ulong sizeInMegabytes, ulong allocationDeltaInMegabytes)
        {
            // Megabytes are converted to bytes, so 32 and 8 become 33554432 and 8388608.
            CREATE_USN_JOURNAL_DATA journalData = new CREATE_USN_JOURNAL_DATA
                                                  {
                                                          MaximumData = sizeInMegabytes * 1048576,
                                                          AllocationDelta = allocationDeltaInMegabytes * 1048576
                                                  };

            object outBuffer = null;
            // The null output buffer means no output memory is sent, and the value returned is an
            // error code, which is passed to TranslateToException.
            int bytesReturned = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_CREATE_USN_JOURNAL, journalData, ref outBuffer);

            TranslateToException(bytesReturned, "PerformDeviceIOControl");

            return this.QueryJournal();
        }

        public UsnJournalData QueryJournal()
        {
            USN_JOURNAL_DATA journalInfo = new USN_JOURNAL_DATA();

            // The boxed struct sets the output size and type. On failure TranslateToException
            // throws before the cast, so the cast only sees the copy read back on success.
            object outBuffer = journalInfo;
            int errorCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_QUERY_USN_JOURNAL, null, ref outBuffer);
            TranslateToException(errorCode, "PerformDeviceIOControl");

            return new UsnJournalData((USN_JOURNAL_DATA)outBuffer);
        }

        #endregion
    }
}
