/*
 * Carries one download progress snapshot as event data: a percent, byte counts, a transfer speed
 * and, from the first constructor only, a file id.
 */
using System;

namespace CoreStructure.FileDownloader
{
    public class ProgressCompleteEventArgs : EventArgs
    {
        public ProgressCompleteEventArgs(int percent, long downloadedBytes, long totalBytes, long actualDownloadedBytes,
            double speed, long fileId)
        {
            Percent = percent;
            DownloadedBytes = downloadedBytes;
            TotalBytes = totalBytes;
            ActualDownloadedBytes = actualDownloadedBytes;
            FileId = fileId;
            Speed = speed;
        }

        /// <summary>
        /// Takes actualDownloadedBytes before totalBytes, the reverse of the other constructor, and
        /// leaves FileId at 0.
        /// </summary>
        public ProgressCompleteEventArgs(int percent, long downloadedBytes, long actualDownloadedBytes, long totalBytes,
            double speed)
        {
            Percent = percent;
            DownloadedBytes = downloadedBytes;
            ActualDownloadedBytes = actualDownloadedBytes;
            TotalBytes = totalBytes;
            Speed = speed;
        }

        /// <summary>
        /// Percent has no setter, so it keeps the value given at construction, while the other
        /// properties can be changed later.
        /// </summary>
        public int Percent { get; }
        public long DownloadedBytes { get; set; }
        public long TotalBytes { get; set; }
        public long FileId { get; set; }
        public long ActualDownloadedBytes { get; set; }
        public double Speed { get; set; }
    }
}
