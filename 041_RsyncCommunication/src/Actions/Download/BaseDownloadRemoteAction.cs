/*
 * Downloads one remote file into a local path over a package stream. A subclass sends its own
 * request package and then calls DownloadFile. DownloadFile reads a size package and opens the
 * target with the file mode chosen in the constructor. It then copies the body either package by
 * package or through the stream decorator, depending on the encryption type. Both copy loops feed
 * ReportProgress, which updates BytesTransferred and Progress. On failure, a target file this
 * download opened is removed before the error propagates.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;

namespace RsyncCommunication.Actions.Download
{
    /// <summary>
    /// Base for download actions: reads a size package, then writes the file body to a local path,
    /// plain or through a decorated decrypting stream, and removes the local file it opened if
    /// anything then fails.
    /// </summary>
    internal abstract class BaseDownloadRemoteAction : RSyncRemoteAction
    {
        /// <summary>
        /// Local destination, and also the path that is deleted when a download fails after opening
        /// it.
        /// </summary>
        private readonly string _targetLocalPath;
        private readonly EncryptionType _encryptionType;
        private readonly StreamDecoratorProvider _streamDecoratorProvider;
        /// <summary>
        /// Only the two known modes can set this: Create truncates an existing file, while
        /// CreateNew makes opening fail if the file already exists.
        /// </summary>
        private readonly FileMode _mode;

        protected long FileId { get; }

        public BaseDownloadRemoteAction(ILoggedUserContext context, long fileId, string targetLocalPath, DownloadActionFileOpenMode mode,
            EncryptionType encryptionType, StreamDecoratorProvider streamDecoratorProvider, ILogger logger) : base(context, logger)
        {
            FileId = fileId;
            _targetLocalPath = targetLocalPath;
            _encryptionType = encryptionType;
            _streamDecoratorProvider = streamDecoratorProvider;

            switch (mode)
            {
                case DownloadActionFileOpenMode.CreateOrOverwrite:
                    _mode = FileMode.Create;
                    break;
                case DownloadActionFileOpenMode.CreateNew:
                    _mode = FileMode.CreateNew;
                    break;
                default:
                    // Any other enum value fails construction, so an action never exists with an
                    // undefined file mode.
                    throw new ArgumentException(@"Unknown file open mode!");
            }
        }

        /// <summary>
        /// The first package must carry the file size; every later package belongs to the file
        /// body. On any failure the error is logged, the target file is deleted if this download
        /// opened it, and the original exception is rethrown.
        /// </summary>
        protected void DownloadFile(PackageOrientedStream stream)
        {
            // Stays false until the FileStream is constructed. A failure before that point, such
            // as a bad size package or CreateNew meeting an existing file, therefore leaves any
            // existing file untouched.
            bool fileOpened = false;
            try
            {
                var packageFileSize = new NumberValuePackage(stream.ReadPackage());
                // The announced byte count ends the plain copy loop and scales the progress value.
                long fileSize = packageFileSize.DataSize;

                using (var fs = new FileStream(_targetLocalPath, _mode, FileAccess.Write, FileShare.None))
                {
                    fileOpened = true;
                    if (_encryptionType == EncryptionType.NoEncryption)
                        DownloadUnencryptedData(stream, fs, fileSize);
                    else
                        DownloadEncryptedData(stream, fs, fileSize);

                    // Set explicitly so that a zero-length file, for which ReportProgress never
                    // computes a percentage, still ends at 100.
                    Progress = 100f;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // If the deletion itself fails, DeleteFile throws DownloadedFileDeletionException,
                // and that exception replaces the original one rather than reaching the rethrow
                // below.
                if (fileOpened)
                    DeleteFile(e);
                throw;
            }
        }

        private void DownloadUnencryptedData(PackageOrientedStream stream, FileStream fs, long fileSize)
        {
            long bytesWrittenCount = 0L;
            // The do-while reads at least one data package even when fileSize is 0. It stops once
            // the running total reaches or passes fileSize, and an overshooting last package is
            // still written in full.
            do
            {
                var packageFileData = new FileDataPackage(stream.ReadPackage());
                fs.Write(packageFileData.Data, 0, packageFileData.Data.Length);
                bytesWrittenCount += packageFileData.Data.Length;

                ReportProgress(bytesWrittenCount, fileSize);
            }
            while (bytesWrittenCount < fileSize);
        }

        private void DownloadEncryptedData(PackageOrientedStream stream, FileStream fs, long fileSize)
        {
            // The announced size is passed to BufferedDataStream, the decorator wraps the result,
            // and the loop below reads the transformed bytes.
            Stream downloadStream = new BufferedDataStream(stream, fileSize);
            downloadStream = _streamDecoratorProvider.DecorateDownloadStream(downloadStream);
            // 1 MiB read buffer.
            var readBuffer = new byte[1048576];
            long bytesWrittenCount = 0L;
            int bytesRead = 0;
            do
            {
                bytesRead = downloadStream.Read(readBuffer, 0, readBuffer.Length);
                fs.Write(readBuffer, 0, bytesRead);
                bytesWrittenCount += bytesRead;

                ReportProgress(bytesWrittenCount, fileSize);
            } while (bytesRead > 0);
        }

        private void ReportProgress(long bytesWritten, long fileSize)
        {
            BytesTransferred = bytesWritten;
            // Skipped for an empty file to avoid dividing by zero. For example, 512 of 2048 bytes
            // gives 25. The cap at 100 covers totals that pass the announced size.
            if (fileSize != 0)
            {
                Progress = bytesWritten * 100f / fileSize;
                if (Progress > 100f)
                {
                    Progress = 100f;
                }
            }
        }

        private void DeleteFile(Exception deletionCauseException)
        {
            try
            {
                var fileInfo = new FileInfo(_targetLocalPath);

                // A missing file is not treated as an error here.
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // Carries the path plus both exceptions, so the caller sees why deletion was
                // attempted and why it failed.
                throw new DownloadedFileDeletionException(_targetLocalPath, deletionCauseException, e);
            }
        }
    }

    [Serializable]
    internal class DownloadedFileDeletionException : Exception
    {
        public string FileName { get; }
        public Exception DeletionCauseException { get; }
        public Exception DeletionException { get; }

        public DownloadedFileDeletionException(string fileName, Exception deletionCauseException, Exception deletionException)
        {
            FileName = fileName;
            DeletionCauseException = deletionCauseException;
            DeletionException = deletionException;
        }


        protected DownloadedFileDeletionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }
}
