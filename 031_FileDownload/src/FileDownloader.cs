/*
 * Downloads a file by id over an authenticated HTTP client into a local file, optionally
 * decrypting it, and reports write progress. GetFileAsync streams the response body into a
 * FileStream wrapped by StreamProgressReporter, whose progress events are logged and raised again
 * as ProgressComplete. Plain files are copied directly, and encrypted files without a nonce header
 * go through one sequential decrypting stream. Encrypted files with a nonce go through
 * ProcessDownload's Dataflow pipeline: a reader that feeds chunks of up to 1 MiB tagged with their
 * byte offset, a parallel decrypt block, and a single writer that seeks to each chunk's offset.
 * Any failure is logged and rethrown as DownloadErrorException.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.Crypt;
using EncryptionStreams.Crypt;
using FileDownload.Exceptions;
using Helpers;
using Helpers.Paths;
using NLog;

namespace FileDownload
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Communication;

    using Microsoft.Extensions.Http;

    public class FileDownloader : LoggedUserHttpClientBase, IFileDownloader
    {
        /// <summary>
        /// Passed unchanged to whichever decrypting provider a download needs.
        /// </summary>
        private readonly CryptingProperties _cryptingProperties;
        private readonly ILogger _logger;
        /// <summary>
        /// Fallback target folder, the Downloads directory under the logged-in user's profile;
        /// GetFileAsync names files there after their id.
        /// </summary>
        private readonly string _defaultDownloadPath;

        public float PercentageProgress { get; set; } = 0;
        public string Url { get; set; }

        protected override Communication.Communication.AddressName AddressName => Communication.Communication.AddressName.Downloader;

        public FileDownloader(CryptingProperties cryptingProperties, Communication.Communication.ILoggedServersAddressing loggedServersAddressing, IUserSessionMaintainer sessionMaintainer, IHttpClientFactory httpClientFactory, ILoggedUserContext loggedUserContext, ILogger logger)
            : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
        {
            _cryptingProperties = cryptingProperties;
            _logger = logger;
            _defaultDownloadPath = Path.Combine(loggedUserContext.ProfileDirPath, "Downloads");
        }

        /// <summary>
        /// Returns the absolute path of the written file. A null or empty downloadPath becomes
        /// &lt;profile&gt;/Downloads/&lt;fileId&gt;.bak, so id 42 gives ...\Downloads\42.bak. The
        /// whole request runs inside the base class's re-authorization helper, and every exception,
        /// cancellation included, surfaces as DownloadErrorException. An existing file at the path
        /// is overwritten because of FileMode.Create.
        /// </summary>
        public async Task<string> GetFileAsync(long fileId, CancellationToken cancellationToken, string downloadPath = "", bool isEncrypted = false)
        {
            _logger.Trace("{message}", "Start download file");

            if (string.IsNullOrEmpty(downloadPath))
            {
                downloadPath = Path.Combine(_defaultDownloadPath, fileId + ".bak");
            }

            try
            {
                await RequestWithReAuthorization(async () =>
                {
                    string path = $"files/{fileId}";

                    // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                    // streamed rather than buffered, and the response has to stay undisposed until
                    // copying ends.
                    using (var response = await SendMessage(HttpMethod.Get, path, null, cancellationToken, HttpCompletionOption.ResponseHeadersRead))
                    {
                        // Read status codes
                        if (!response.IsSuccessStatusCode)
                        {
                            _logger.Warn("{message} {statusCode} {url}", "Error Request", response.StatusCode, path);

                            throw new Exception("Error status code during getting file stream from Downloader");
                        }

                        // obtain file length from header
                        long fileLength = response.Content.Headers.ContentLength ?? 0;

                        // When Content-Length is missing the length is 0, and
                        // StreamProgressReporter then reports 0 percent on every write.
                        using (var contentStream = await response.Content.ReadAsStreamAsync())
                        {
                            // Forward slashes become backslashes before PathPrefixer sees the
                            // path, so callers may pass either separator.
                            downloadPath = downloadPath.Replace('/', '\\');

                            using (var fs = new FileStream(PathPrefixer.AddLongPathPrefixIfNeeded(downloadPath), FileMode.Create, FileAccess.Write))
                            using (var outputFile = new StreamProgressReporter(fs, fileLength, fileId))
                            {
                                // The handler is attached only for this copy and detached after
                                // it, and it forwards each progress event through OnProgress.
                                outputFile.ProgressReport += OnProgress;

                                if (isEncrypted)
                                {
                                    // The nonce header chooses the decryption scheme. Without it
                                    // the whole body is decrypted as one sequential stream; with
                                    // it the body is split into chunks that are decrypted in
                                    // parallel by offset.
                                    byte[] nonce = GetNonceFromHeader(response);

                                    if (nonce == null)
                                    {
                                        AESRsyncCryptoDecoratorProvider decoratorProvider = new AESRsyncCryptoDecoratorProvider("FileDownloader Error", _cryptingProperties);

                                        using (var decryptBufferStream = new DecryptBufferStream(contentStream))
                                        {
                                            Stream decryptedStream = decoratorProvider.DecorateDownloadStream(decryptBufferStream);

                                            // 81920 is the copy buffer size, the same value used
                                            // for unencrypted copies.
                                            await decryptedStream.CopyToAsync(outputFile, 81920, cancellationToken: cancellationToken);
                                        }
                                    }
                                    else
                                    {
                                        AesDecoratorProvider decoratorProvider = new AesDecoratorProvider("FileDownloader Error", _cryptingProperties, nonce);

                                        await ProcessDownload(cancellationToken, decoratorProvider, outputFile, contentStream, fileLength);
                                    }
                                }
                                else
                                {
                                    await contentStream.CopyToAsync(outputFile, 81920, cancellationToken: cancellationToken);
                                }

                                outputFile.ProgressReport -= OnProgress;
                            }
                        }
                    }
                }, 2);

                _logger.Trace("{message}", "End of downloading file");

                // GetFullPath resolves a relative caller path against the current directory.
                return Path.GetFullPath(downloadPath);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);

                throw new DownloadErrorException(ex);
            }
        }

        /// <summary>
        /// Producer side of the chunked pipeline. It reads the body into chunks and queues them,
        /// then waits until the write block finishes, so the file is complete before GetFileAsync
        /// disposes the stream.
        /// </summary>
        private async Task ProcessDownload(
            CancellationToken cancellationToken,
            AesDecoratorProvider decoratorProvider,
            StreamProgressReporter outputFile,
            Stream contentStream,
            long fileLength)
        {
            // Create streaming pipeline
            var buffer = new BufferBlock<FileChunk>();
            var decryptBlock = CreateDecryptBlock(cancellationToken, decoratorProvider);
            var writeBlock = CreateWriteBlock(cancellationToken, outputFile);

            try
            {
                // Link pipeline blocks
                buffer.LinkTo(decryptBlock, new DataflowLinkOptions { PropagateCompletion = true });
                decryptBlock.LinkTo(writeBlock, new DataflowLinkOptions { PropagateCompletion = true });

                // Producer: Read chunks and feed pipeline
                byte[] buf = new byte[1048576];
                long offset = 0;
                // The first read has no timeout; each later read is raced against a 60-second
                // delay.
                int read = await contentStream.ReadAsync(buf, 0, buf.Length, cancellationToken);

                while (read > 0)
                {
                    // Create properly sized chunk
                    byte[] data = new byte[read];
                    // buf is reused by the next read, so each chunk needs its own copy of the
                    // right size; a short read of 500 bytes gives a 500-byte chunk.
                    Buffer.BlockCopy(buf, 0, data, 0, read);

                    // Send to pipeline
                    await buffer.SendAsync(new FileChunk { Data = data, Offset = offset }, cancellationToken);
                    // Offsets add up the bytes actually read, so reads of 1,048,576 and then 500
                    // bytes give chunk offsets 0 and 1,048,576, which is where each chunk belongs
                    // in the file.
                    offset += read;

                    // Read with timeout
                    Task<int> readTask = contentStream.ReadAsync(buf, 0, buf.Length, cancellationToken);
                    Task timeoutTask = Task.Delay(TimeSpan.FromSeconds(60), cancellationToken);

                    Task completedTask = await Task.WhenAny(readTask, timeoutTask);

                    // A read that does not return within 60 seconds aborts the download with an
                    // IOException, which GetFileAsync wraps.
                    if (completedTask == timeoutTask)
                    {
                        throw new IOException("ReadAsync timed out");
                    }

                    read = await readTask;
                }

                // Signal completion and wait for writing to finish
                buffer.Complete();
                // Completion flows from buffer through decryption to writing. Awaiting the last
                // block waits until every chunk is written, and rethrows if either block faulted.
                await writeBlock.Completion;
            }
            catch (Exception)
            {
                // Cleanup on failure
                buffer.Complete();
                decryptBlock.Complete();
                writeBlock.Complete();
                throw;
            }
        }

        /// <summary>
        /// Decrypts each chunk on its own, passing its offset so that several threads can work on
        /// chunks at once. The result keeps the same offset so the writer can place it.
        /// </summary>
        private TransformBlock<FileChunk, FileChunk> CreateDecryptBlock(CancellationToken cancellationToken, AesDecoratorProvider decoratorProvider)
        {
            Func<FileChunk, FileChunk> body = (chunk) =>
            {
                cancellationToken.ThrowIfCancellationRequested();

                byte[] decrypted = decoratorProvider.DecryptAesCtrChunk(
                    chunk.Data,
                    chunk.Offset);

                return new FileChunk
                {
                    Data = decrypted,
                    Offset = chunk.Offset
                };
            };

            // Use multiple processing threads
            var options = new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount,
                BoundedCapacity = 10,
                CancellationToken = cancellationToken
            };

            // Up to one chunk per processor is decrypted at a time, and the block holds at most 10
            // chunks. The token cancels the block itself as well as each body call.
            return new TransformBlock<FileChunk, FileChunk>(body, options);
        }

        /// <summary>
        /// Writes each decrypted chunk at its recorded offset in the output file.
        /// </summary>
        private ActionBlock<FileChunk> CreateWriteBlock(CancellationToken cancellationToken, StreamProgressReporter outputFile)
        {
            Func<FileChunk, Task> body = async (chunk) =>
            {
                // Position file stream at exact location
                outputFile.Seek(chunk.Offset, SeekOrigin.Begin);

                // The Seek and the write both use the shared stream position, so only one chunk
                // may run at a time, which MaxDegreeOfParallelism = 1 ensures. Because each chunk
                // seeks to its own offset, arrival order does not decide where its bytes land.
                await outputFile.WriteAsync(chunk.Data, 0, chunk.Data.Length, cancellationToken);
            };

            // Single-threaded write to preserve chunk ordering
            var options = new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 10
            };

            return new ActionBlock<FileChunk>(body, options);
        }

        /// <summary>
        /// Raised with the same event args that StreamProgressReporter produces, after they have
        /// been logged.
        /// </summary>
        public event PercentCompleteEventHandler ProgressComplete;
        protected virtual async void OnProgress(object sender, ProgressCompleteEventArgs e)
        {
            // Report progress
            _logger.Trace("{message} {fileId} {totalReaded} {fileSize} {perccentage}", "Download progress", e.FileId, e.DownloadedBytes, e.TotalBytes, e.Percent);

            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list if a subscriber leaves in between.
            PercentCompleteEventHandler handler = ProgressComplete;

            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Returns null when the header is absent or empty, which sends GetFileAsync down the path
        /// without a nonce. A value that fails to parse is logged and rethrown, aborting the
        /// download.
        /// </summary>
        private byte[] GetNonceFromHeader(HttpResponseMessage response)
        {
            if (!response.Headers.Contains("File-Encryption-Nonce")) return null;

            string nonceHeader = response.Headers.GetValues("File-Encryption-Nonce").FirstOrDefault();

            if (string.IsNullOrEmpty(nonceHeader)) return null;

            try
            {
                return HexStringToByteArray(nonceHeader);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to parse nonce from header: {nonceHeader}", nonceHeader);
                throw;
            }
        }

        /// <summary>
        /// Reads two hex digits per byte, so "0a1f" gives {0x0A, 0x1F}. Odd-length input makes
        /// Substring throw on the last digit, and a non-hex digit makes Convert.ToByte throw.
        /// </summary>
        private byte[] HexStringToByteArray(string hexString)
        {
            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            return bytes;
        }
    }

    /// <summary>
    /// One piece of the download body, where Offset is the byte position of Data within the file.
    /// </summary>
    public class FileChunk
    {
        public long Offset { get; set; }
        public byte[] Data { get; set; } = null;
    }
}
