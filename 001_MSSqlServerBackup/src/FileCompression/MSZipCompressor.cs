/*
 * Streams one file into a new zip archive with System.IO.Compression, writing a single entry named
 * fileNameInArchive. The Fastest level is used, or no compression when compressFile is false.
 */
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace MSSqlServerBackup.FileCompression
{
    public class MSZipCompressor : IFileCompressor
    {
        /// <summary>
        /// 16384 * 5 = 81,920 bytes per read-and-write step of the copy.
        /// </summary>
        private const int BUFFER_SIZE_B = 16384 * 5; // Identified as offering the best performance in cached SAN scenario.

        private readonly ILogger _logger;

        public MSZipCompressor(ILogger logger)
        {
            _logger = logger;
        }

        public async Task<string> Compress(string fileToCompressPath, string outputFilePath, string fileNameInArchive, CancellationToken cancellationToken, bool compressFile = true)
        {
            _logger.Trace("{message} {compressor} {fileToCompressPath} {outputFilePath} {fileNameInArchive}",
                "Starting compression", "MSZipCompressor", fileToCompressPath, outputFilePath, fileNameInArchive);

            var defaultZipStreamCompressionLevel = CompressionLevel.Fastest;
            if(!compressFile)
            {
                defaultZipStreamCompressionLevel = CompressionLevel.NoCompression;
            }

            // Disposal runs from inner to outer: the entry stream closes first, then the archive
            // writes its central directory into the still-open output stream, and only then is the
            // file closed. Reordering these usings would leave an unreadable archive. File.Create
            // truncates an existing output file.
            using(var inputFileStream = File.OpenRead(fileToCompressPath))
            using(var outputFileStream = File.Create(outputFilePath))
                using(var zipArchive = new ZipArchive(outputFileStream, ZipArchiveMode.Create))
                {
                    ZipArchiveEntry entry = zipArchive.CreateEntry(fileNameInArchive, defaultZipStreamCompressionLevel);
                    using(Stream zipStream = entry.Open())
                    {
                        // Cancellation surfaces as OperationCanceledException from the copy, and
                        // the usings still close both files.
                        await inputFileStream.CopyToAsync(zipStream, BUFFER_SIZE_B, cancellationToken);
                    }
                }

            return "";
        }
    }
}
