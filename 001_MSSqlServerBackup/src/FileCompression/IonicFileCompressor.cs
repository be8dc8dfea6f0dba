/*
 * Packs one file into a single-entry zip archive with DotNetZip, stored under a name the caller
 * chooses and written to outputFilePath. When compressFile is false the zip container is still
 * produced, but the data is stored uncompressed. The static constructor runs once before any
 * instance exists, so the code-page provider is registered before the first ZipFile is built.
 */
using System.Threading;
using System.Threading.Tasks;
using Ionic.Zip;
using NLog;
using CompressionLevel = Ionic.Zlib.CompressionLevel;

namespace MSSqlServerBackup.FileCompression
{
    public class IonicFileCompressor : IFileCompressor
    {
        private readonly ILogger _logger;

        static IonicFileCompressor()
        {
            //Necessary step for utf-8 support and correct processing
            //For more info visit https://stackoverflow.com/questions/41803946/zip-4-5-support-for-codepage-437-on-netcoreapp1-0
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        public IonicFileCompressor(ILogger logger)
        {
            _logger = logger;
        }

        public Task<string> Compress(string fileToCompressPath, string outputFilePath, string fileNameInArchive, CancellationToken cancellationToken, bool compressFile = true)
        {
            _logger.Trace("{message} {compressor} {fileToCompressPath} {outputFilePath} {fileNameInArchive}",
                "Starting compression", typeof(IonicFileCompressor)?.Name, fileToCompressPath, outputFilePath, fileNameInArchive);

            var compressionLevel = CompressionLevel.Default;
            if(!compressFile)
            {
                compressionLevel = CompressionLevel.None;
            }

            using(var zip = new ZipFile())
            {
                zip.CompressionLevel = compressionLevel;
                zip.AlternateEncoding = System.Text.Encoding.UTF8;
                zip.AlternateEncodingUsage = ZipOption.Always;
                zip.Encryption = EncryptionAlgorithm.None;
                zip.ZipErrorAction = ZipErrorAction.Throw;
                zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                zip.CompressionMethod = CompressionMethod.Deflate;
                zip.BufferSize = 2048 * 16384; // 32 MB
                zip.CodecBufferSize = 256 * 16384; // 4 MB

                // The file is added at the archive root and then renamed, so the entry name comes
                // from fileNameInArchive and not from the source name; e.g. C:\tmp\x.bak with
                // "db.bak" becomes entry db.bak.
                var entry = zip.AddFile(fileToCompressPath, ".");
                entry.FileName = fileNameInArchive;

                // -1 turns off DotNetZip's parallel deflate, so the entry is compressed on the
                // calling thread.
                zip.ParallelDeflateThreshold = -1;

                // Save runs synchronously, so the returned task is already completed, with an
                // empty string, by the time the archive is written.
                zip.Save(outputFilePath);

                return Task.FromResult("");
            }
        }
    }
}
