/*
 * Reads the NTFS change journal of one volume through device control calls. A constructor opens
 * the volume and probes the journal, keeping the handle until Dispose; ReadJournal queries the
 * current journal state, reads record batches from the chosen start USN up to the NextUsn seen at
 * that moment, wraps each record in UsnRecord with a shared FilePathCache for path lookups, and
 * hands the ones the UsnFilter accepts to a callback. CreateJournal, DeleteJournal and
 * QueryJournal wrap the other journal controls and turn native error codes into this namespace's
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// Komponent służący do odczytu kroniki zmian systemu plików NTFS.
    /// </summary>
    /// <remarks>
    /// Komponent wymaga uruchomienia w uprzywilejowanym oknie programu i tylko na dyskach NTFS.
    /// </remarks>
    class UsnJournalReader : IDisposable
    {
        public delegate void UsnJournalReadingCallback(UsnRecord extendedRecord);

        private IntPtr _volumeHandle = IntPtr.Zero;
        private readonly String _unslashedRoot;

        public UsnJournalReader(DriveInfo driveInfo)
        {
            // For example a root of "C:\" becomes "C:" and the volume name "\\.\C:"; the unslashed
            // form is kept to prefix rooted paths.
            string driveRootUnslashed = driveInfo.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
            string volumeName = String.Format(@"\\.\{0}", driveRootUnslashed);
            _unslashedRoot = driveRootUnslashed;
            Initialize(volumeName);
        }

        /// <summary>
        /// Expects the root without a trailing separator, e.g. "C:", as it is used both in the
        /// volume name and as the rooted-path prefix.
        /// </summary>
        public UsnJournalReader(String unslashedRoot)
        {
            _unslashedRoot = unslashedRoot;
            Initialize(string.Format(@"\\.\{0}", unslashedRoot));
        }

        private void Initialize(string volumeName)
        {
            _volumeHandle = NativeMethods.CreateFile(volumeName, FileAccess.ReadWrite, FileShare.ReadWrite, IntPtr.Zero, CreationDisposition.OpenExisting, 0, IntPtr.Zero);

            // CreateFile returns -1 on failure, so a negative value marks an unopened volume; the
            // last Win32 error then picks the exception type.
            if (_volumeHandle.ToInt64() < 0)
            {
                _volumeHandle = IntPtr.Zero;
                Int32 rawErrorCode = Marshal.GetLastWin32Error();
                if (rawErrorCode == NativeMethods.ERROR_ACCESS_DENIED)
                    throw new DeviceAccessDeniedException(rawErrorCode, "CreateFile");
                else if (rawErrorCode == NativeMethods.ERROR_FILE_NOT_FOUND || rawErrorCode == NativeMethods.ERROR_PATH_NOT_FOUND || rawErrorCode == NativeMethods.ERROR_INVALID_NAME)
                    throw new NotSuchDeviceException(rawErrorCode, "CreateFile");
                else
                    throw new UnexpectedErrorException(rawErrorCode, "CreateFile");
            }
            // Probing the journal only rejects volumes that do not support journaling; an inactive
            // or otherwise failing journal still leaves a usable reader, e.g. for CreateJournal.
            try
            {
                this.QueryJournal();
            }
            catch (JournalNotSupportedException)
            {
                NativeMethods.CloseHandle(_volumeHandle);
                _volumeHandle = IntPtr.Zero;
                throw;
            }
            catch (UsnJournalReaderException)
            {
                // Brak kroniki nie jest wyjątkiem.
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
        /// Odczytuje wpisy kroniki. Funkcja używa parametrów ustalonych wcześniej - wyliczając je na podstawie aktualnego stanu kroniki.
        /// </summary>
        /// <returns>
        /// Wpisy kroniki spełniające warunki filtra.
        /// </returns>
        public IEnumerable<UsnRecord> ReadJournal(UsnFilter filter)
        {
            // Materialises every accepted record in memory; the first-USN result of the callback
            // form is dropped.
            IList<UsnRecord> retList = new List<UsnRecord>();
            this.ReadJournal(retList.Add, filter);
            return retList;
        }

        /// <summary>
        /// Odczytuje wpisy kroniki, których zostały odebrane lub zbadane przez funkcję odczytującą.
        /// </summary>
        /// <returns>
        /// USN pierwszego odczytanego wpisu lub <see cref="Int64.MaxValue"/>, gdy nie odczytano żadnego wpisu.
        /// </returns>
        public long ReadJournal(UsnJournalReadingCallback callback, UsnFilter filter)
        {
            UsnJournalStatistics statistics = new UsnJournalStatistics();
            return this.ReadJournal(callback, filter, statistics);
        }

        /// <summary>
        /// Odczytuje wpisy kroniki, których zostały odebrane lub zbadane przez funkcję odczytującą.
        /// </summary>
        /// <returns>
        /// USN pierwszego odczytanego wpisu lub <see cref="Int64.MaxValue"/>, gdy nie odczytano żadnego wpisu.
        /// </returns>
        public long ReadJournal(UsnJournalReadingCallback callback, UsnFilter filter, UsnJournalStatistics statistics)
        {
            // The snapshot fixes the end of reading: records written after this query are not read
            // in this call.
            UsnJournalData journalData = this.QueryJournal();
            int bufferSize = 1024 * 1024; //1MB.
            IntPtr outBuffer = Marshal.AllocHGlobal(bufferSize);
            try
            {
                // Without an explicit start the read begins at the journal's first USN; a missing
                // MaxAmount or StopAt means no limit.
                Int64 startUsn = filter.StartFrom ?? journalData.FirstUsn;
                Int64 dataLength = 0;
                Int64 maxAmount = filter.MaxAmount ?? Int64.MaxValue;
                Int64 stopAt = filter.StopAt ?? Int64.MaxValue;
                // A null reason filter becomes all bits set, so records with any reason are
                // returned.
                UInt32 reasonMask = filter.Reasons != null ? (uint)filter.Reasons : uint.MaxValue;
                Int64? lastUsn = null;
                READ_USN_JOURNAL_DATA controlData = new READ_USN_JOURNAL_DATA()
                {
                    ReasonMask = reasonMask,
                    ReturnOnlyOnClose = 0,
                    Timeout = 0,
                    BytesToWaitFor = 0,
                    StartUsn = startUsn,
                    UsnJournalID = journalData.UsnJournalID
                };

                // One cache for the whole read lets records sharing a parent directory resolve its
                // path once.
                FilePathCache cache = new FilePathCache(_volumeHandle, _unslashedRoot);
                long count = 0;

                // Stops once the continuation USN reaches the snapshot's NextUsn or enough records
                // were delivered; stopAt only suppresses delivery and does not end the loop.
                while (startUsn < journalData.NextUsn && dataLength < maxAmount)
                {
                    controlData.StartUsn = startUsn;
                    int receivedBytes;
                    int controlCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_READ_USN_JOURNAL, controlData,
                        outBuffer, bufferSize, out receivedBytes);
                    statistics.BytesReceived += receivedBytes;

                    if (controlCode != NativeMethods.ERROR_SUCCESS)
                        throw new UnableToReadJournal(controlCode, "PerformDeviceIOControl");

                    IntPtr recordPtr = outBuffer;
                    // Each output batch begins with the USN to continue from on the next request;
                    // the records follow those 8 bytes.
                    startUsn = Marshal.ReadInt64(recordPtr);
                    NativeMethods.IncreasePointer(ref recordPtr, typeof(UInt64));

                    // Parses records while the unread bytes are at least the size of the record
                    // structure; e.g. 1000 received bytes leave 992 after the leading USN, and
                    // each record advances the pointer by its own length.
                    while (receivedBytes - (recordPtr.ToInt64() - outBuffer.ToInt64()) + 1 > Marshal.SizeOf(typeof(USN_RECORD)))
                    {
                        count++;
                        UsnRecord extendedRecord = new UsnRecord(recordPtr, cache);
                        // Records vary in length because the file name is stored inside them, so
                        // the stride comes from RecordLength, not from the structure size.
                        NativeMethods.IncreasePointer(ref recordPtr, (int)extendedRecord.RecordSize);
                        // Only the first record's USN is kept, and it becomes the return value.
                        lastUsn = lastUsn == null ? extendedRecord.Usn : lastUsn;
                        // count includes every parsed record, while dataLength counts only those
                        // passed to the callback.
                        if (filter.Match(extendedRecord) && dataLength < maxAmount && extendedRecord.Usn <= stopAt)
                        {
                            callback(extendedRecord);
                            dataLength++;
                        }
                    }
                }

                statistics.EntriesReceived = count;
                // Int64.MaxValue signals that no record was parsed at all.
                return lastUsn ?? Int64.MaxValue;

            }
            finally
            {
                Marshal.FreeHGlobal(outBuffer);
            }
        }

        private void TranslateToException(int errorCode, string phase)
        {
            if (errorCode == NativeMethods.ERROR_SUCCESS)
                return;
            else if (errorCode == NativeMethods.ERROR_INVALID_FUNCTION)
                throw new JournalNotSupportedException(errorCode, phase);
            else if (errorCode == NativeMethods.ERROR_JOURNAL_DELETE_IN_PROGRESS)
                throw new JournalDeleteInProgressException(errorCode, phase);
            else if (errorCode == NativeMethods.ERROR_JOURNAL_NOT_ACTIVE)
                throw new JournalNotActiveException(errorCode, phase);
            else
                throw new UnexpectedErrorException(errorCode, phase);
        }


        public UsnJournalData CreateJournal(ulong sizeInMegabytes, ulong allocationDeltaInMegabytes)
        {
            // Sizes are given in megabytes and converted to bytes, e.g. 32 becomes 33554432.
            CREATE_USN_JOURNAL_DATA data = new CREATE_USN_JOURNAL_DATA()
            {
                MaximumData = sizeInMegabytes * 1024 * 1024,
                AllocationDelta = allocationDeltaInMegabytes * (1024 * 1024)
            };
            object outData = null;
            int controlCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_CREATE_USN_JOURNAL, data, ref outData);
            this.TranslateToException(controlCode, "PerformDeviceIOControl");
            // Returns freshly queried state so the caller gets the new journal ID.
            return this.QueryJournal();
        }


        /// <summary>
        /// Requires journal data from an earlier query, since deletion is addressed by journal ID.
        /// </summary>
        public void DeleteJournal(UsnJournalData journal)
        {
            DELETE_USN_JOURNAL_DATA data = new DELETE_USN_JOURNAL_DATA()
            {
                UsnJournalID = journal.UsnJournalID,
                DeleteFlags = 3 // USN_DELETE_FLAG_DELETE | USN_DELETE_FLAG_NOTIFY
            };
            object outData = null;
            int controlCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_DELETE_USN_JOURNAL, data, ref outData);

            this.TranslateToException(controlCode, "PerformDeviceIOControl");
        }

        public UsnJournalData QueryJournal()
        {
            // Boxed as object so the helper can size the output buffer from it and replace it with
            // the filled copy, which is unboxed below.
            object journalRaw = new USN_JOURNAL_DATA();
            int controlCode = NativeMethods.PerformDeviceIOControl(_volumeHandle, NativeMethods.FSCTL_QUERY_USN_JOURNAL, null, ref journalRaw);
            this.TranslateToException(controlCode, "PerformDeviceIOControl");

            return new UsnJournalData((USN_JOURNAL_DATA)journalRaw);
        }
    }

}
