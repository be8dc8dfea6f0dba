/*
 * Collects pending transfer-status updates for files so they can be applied in batches. A caller
 * asks CanAdd whether one file is small enough, calls Add with its size, polls ShouldFlush, then
 * works through ItemsToUpdate and calls Clear. Add, ShouldFlush and Clear share one lock.
 * ItemsToUpdate exposes the internal list itself, so it reflects later Add and Clear calls.
 */
using System;
using System.Collections.Generic;
using GarraNia.Paths;

namespace SynchDb
{
    public class UpdatesBuffer
    {
        public readonly long MaxFileSizeToAddThreshold;
        public readonly long TotalFileSizeThresholdB;
        public readonly long FilesCountThreshold;
        private long _sizeOfAllBufferedFilesB;
        public long SizeOfAllFilesInBuffer => _sizeOfAllBufferedFilesB;

        private readonly object _lock = new object();

        private readonly List<UpdateTransferStatusData> _storage = new List<UpdateTransferStatusData>();

        public UpdatesBuffer(long maxFileSizeToAddToBuffer, long totalMaxSizeToAddToBuffer, long totalNumberOfFilesToAddToBuffer)
        {
            _sizeOfAllBufferedFilesB = 0;
            MaxFileSizeToAddThreshold = maxFileSizeToAddToBuffer;
            TotalFileSizeThresholdB = totalMaxSizeToAddToBuffer;
            FilesCountThreshold = totalNumberOfFilesToAddToBuffer;
        }

        /// <summary>
        /// Checks only the per-file limit, and Add does not call it. With a limit of 1,048,576, a
        /// file of exactly that many bytes passes and one byte more fails.
        /// </summary>
        public bool CanAdd(long elementSizeB)
        {
            return elementSizeB <= MaxFileSizeToAddThreshold;
        }

        public void Add(UpdateTransferStatusData updateData, long elementSizeB)
        {
            lock (_lock)
            {
                _storage.Add(updateData);
                _sizeOfAllBufferedFilesB += elementSizeB;
            }
        }

        public bool ShouldFlush()
        {
            lock (_lock)
            {
                // Either limit alone triggers a flush. With thresholds of 100 files and 10 MB, 100
                // tiny files or a single 10 MB file both return true.
                return _storage.Count >= FilesCountThreshold || _sizeOfAllBufferedFilesB >= TotalFileSizeThresholdB;
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _storage.Clear();
                // The byte total is reset together with the list, so the size threshold counts
                // from zero again.
                _sizeOfAllBufferedFilesB = 0;
            }
        }

        public IList<UpdateTransferStatusData> ItemsToUpdate => _storage;
    }

    /// <summary>
    /// Read-only record of one file's new transfer status and modification time, with an optional
    /// hash sum and database id; DoUpdateHashSum says whether to apply the hash.
    /// </summary>
    public class UpdateTransferStatusData
    {
        public readonly IBardLocalPath LocalPath;
        public readonly BaseStructures.LastTransferStatus TransferStatus;
        public readonly DateTime LastModificationTime;
        public readonly bool DoUpdateHashSum;
        public readonly string HashSum;
        public readonly long? DatabaseId;

        public UpdateTransferStatusData(IBardLocalPath localPath, BaseStructures.LastTransferStatus transferStatus,
            DateTime lastModificationTime, bool doUpdateHashSum, string hashSum, long? databaseId)
        {
            LocalPath = localPath;
            TransferStatus = transferStatus;
            LastModificationTime = lastModificationTime;
            DoUpdateHashSum = doUpdateHashSum;
            HashSum = hashSum;
            DatabaseId = databaseId;
        }
    }
}
