/*
 * Serves files from an HttpListener and checks that the downloader writes them to the requested
 * path. Path /files/42 returns a 200000-byte seeded random block with a content length, /files/44
 * returns an encrypted copy of it in chunked 1000-byte pieces, and any other id gets a 404. The
 * crypto settings come from a profile under a per-test temp folder. The encrypted test imports a
 * key file into these settings before encrypting, so the downloader decrypts with the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.Configuration;
using CoreStructure.FileDownloader;
using EncryptionStreams.Crypt;
using FileDownload;
using FileDownload.Exceptions;
using NLog;
using Xunit;

namespace Tests.Managers
{
    /// <summary>One stored file is fetched from the downloader service into the asked place.</summary>
    public class FileDownloaderTests : IDisposable
    {
        /// <summary>
        /// Static, but refilled from the same seed in every constructor, so its content is
        /// identical in every test.
        /// </summary>
        private static readonly byte[] Stored = new byte[200000];
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "file-downloader-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener _downloader = new HttpListener();
        private readonly FileDownloader _fileDownloader;
        private readonly CryptingProperties _keys;
        /// <summary>
        /// Set by the encrypted test before it asks for id 44; ServeFiles reads it when that
        /// request arrives.
        /// </summary>
        private byte[] _encrypted;

        public FileDownloaderTests()
        {
            new Random(3).NextBytes(Stored);
            Directory.CreateDirectory(_folder);
            var address = Addressing.Listen(_downloader);
            // Not awaited; the loop runs until Dispose closes the listener.
            Task.Run(ServeFiles);

            // The profile and crypto key paths all point into the temp folder, so Dispose removes
            // everything the test wrote.
            var user = new UserContextDouble { ProfileDirPath = _folder, CryptingStoreKeyFilePath = Path.Combine(_folder, "key") };
            _keys = new CryptingProperties(user, ProfileConfiguration.Open(Path.Combine(_folder, "profile.config"), LogManager.CreateNullLogger()), LogManager.CreateNullLogger());
            _fileDownloader = new FileDownloader(_keys, new Addressing(address), new Session(), new Clients(), user, LogManager.CreateNullLogger());
        }

        public void Dispose()
        {
            _downloader.Close();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task TheStoredFileIsWrittenWhereAsked_WithItsProgress_AndAMissingOneLeavesNoFile()
        {
            var progress = new List<ProgressCompleteEventArgs>();
            _fileDownloader.ProgressComplete += (s, e) => { lock (progress) progress.Add(e); };
            var target = Path.Combine(_folder, "photo.jpg");

            // The last argument is false for this plain file and true for the encrypted one.
            await _fileDownloader.GetFileAsync(42, CancellationToken.None, target, false);

            Assert.Equal(Stored, File.ReadAllBytes(target));
            Assert.NotEmpty(progress);

            var missing = Path.Combine(_folder, "missing.jpg");
            // Id 43 has no route and gets a 404, which must raise DownloadErrorException and leave
            // no partial file at the target.
            await Assert.ThrowsAsync<DownloadErrorException>(() => _fileDownloader.GetFileAsync(43, CancellationToken.None, missing, false));
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public async Task AnEncryptedFileArrivingInSmallPiecesIsDecryptedWithTheUsersKey()
        {
            var keyFile = Path.Combine(_folder, "user.key");
            // Sixty-four seeded random bytes are written as the key file that ImportEncryptor
            // reads.
            var keyAndIv = new byte[64];
            new Random(9).NextBytes(keyAndIv);
            File.WriteAllBytes(keyFile, keyAndIv);
            _keys.ImportEncryptor(keyFile, false);
            using (var cipher = new MemoryStream())
            {
                // The upload-side decorator produces the ciphertext that the server later sends
                // for id 44.
                new AESRsyncCryptoDecoratorProvider("no key", _keys).DecorateUploadStream(new MemoryStream(Stored)).CopyTo(cipher);
                _encrypted = cipher.ToArray();
            }
            var target = Path.Combine(_folder, "secret.doc");

            await _fileDownloader.GetFileAsync(44, CancellationToken.None, target, true);

            Assert.Equal(Stored, File.ReadAllBytes(target));
        }

        private async Task ServeFiles()
        {
            while (_downloader.IsListening)
            {
                HttpListenerContext context;
                try { context = await _downloader.GetContextAsync(); }
                catch (Exception) { return; }
                if (context.Request.Url.AbsolutePath.EndsWith("/files/42"))
                {
                    context.Response.ContentLength64 = Stored.Length;
                    context.Response.OutputStream.Write(Stored, 0, Stored.Length);
                }
                else if (context.Request.Url.AbsolutePath.EndsWith("/files/44"))
                {
                    // Chunked encoding with a flush after each 1000-byte write makes the data
                    // arrive in pieces, so decryption has to work across reads; Math.Min shortens
                    // the last piece.
                    context.Response.SendChunked = true;
                    for (var offset = 0; offset < _encrypted.Length; offset += 1000)
                    {
                        context.Response.OutputStream.Write(_encrypted, offset, Math.Min(1000, _encrypted.Length - offset));
                        context.Response.OutputStream.Flush();
                    }
                }
                else
                {
                    // Any other path, including 43, gets a 404 with an empty body.
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
