/*
 * Writes one source file into a new zip archive under a chosen entry name and returns a hash of
 * the source's uncompressed bytes. The source is read through a CryptoStream that feeds the hash
 * algorithm supplied by the verification tools while the same bytes are copied into the zip
 * stream. One pass therefore both compresses and hashes. The tools then turn the finished hash
 * into the returned string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using NLog;

namespace MSSqlServerBackup.FileCompression
{
    public class SharpZipLibCompressor: IFileCompressor
    {
        // Fix for “No data is available for encoding <X>”
        // Reported for example by the NLog extensions when class members are logged
        static SharpZipLibCompressor()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }


        /// <summary>
        /// Copy buffer passed to CopyToAsync: 4096 × 20 = 81,920 bytes per chunk.
        /// </summary>
        private const int BUFFER_SIZE = 4096 * 20;
        private readonly ILogger _logger;
        private readonly IZipFileVerificationTools _tools;
        
        public SharpZipLibCompressor(ILogger logger, IZipFileVerificationTools tools)
        {
            _logger = logger;
            _tools = tools;
        }

        public async Task<string> Compress(string fileToCompressPath, string outputFilePath, 
            string fileNameInArchive, CancellationToken cancellationToken, bool compressFile = true)
        {
            _logger.Trace("{message} {compressor} {fileToCompressPath} {outputFilePath} {fileNameInArchive}", 
                "Starting compression", nameof(IonicFileCompressor), fileToCompressPath, outputFilePath, fileNameInArchive);

            // The hash instance is disposed last, so its Hash is read only after the CryptoStream
            // has been disposed and the final block has been transformed.
            using(HashAlgorithm hashInstance = _tools.CreateHashAlgorithmInstance())
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(System.IO.File.Create(outputFilePath)))
                {
                    // Uses level 2 when compressFile is true and level 1 otherwise.
                    zipStream.SetLevel(compressFile ? 2 : 1);
                    ZipEntry entry = new ZipEntry(fileNameInArchive);

                    // The entry's timestamp is the source file's last write time, not the time of
                    // compression.
                    entry.DateTime = System.IO.File.GetLastWriteTime(fileToCompressPath);

                    zipStream.PutNextEntry(entry);

                    using (var fileToCompress = System.IO.File.OpenRead(fileToCompressPath))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(fileToCompress, hashInstance, CryptoStreamMode.Read))
                        {
                            // On cancellation or a read failure the exception propagates out of
                            // Compress and no hash is returned.
                            await cryptoStream.CopyToAsync(zipStream, BUFFER_SIZE, cancellationToken);
                        }
                    }

                    zipStream.Finish();
                    zipStream.Close();
                }

                return _tools.HashToString(hashInstance.Hash);
            }
        }
    }
}
