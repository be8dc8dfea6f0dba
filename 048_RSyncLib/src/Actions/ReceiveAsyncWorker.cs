/*
 * Receiving side of a block-based delta transfer. The Start phase splits the source stream into
 * fixed-size blocks and sends the block size, the block count and a weak and strong hash for each
 * block. Packages are then read one at a time and appended to the target stream in arrival order.
 * Each package either names a run of blocks to copy out of the source stream or carries literal
 * bytes, plain or deflated. Every read completes back into ProcessProtocol, and an empty write
 * package or a cancel package ends the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.Events;
using DataReceivedEventArgs = RSyncLib.Events.DataReceivedEventArgs;
using RSyncLib.Exceptions;

namespace RSyncLib.Actions
{
    internal class ReceiveAsyncWorker : AsyncWorker
    {
        private TraceSource _source = new TraceSource("ReceiveAsyncWorker");

        /// <summary>
        /// Hashes go out in batches of at most this many, so 2500 blocks are sent as lists of 1000,
        /// 1000 and 500.
        /// </summary>
        private const int ChecksumsListPackagesLimit = 1000;

        private enum RSyncReceiverProtocolPhase
        {
            Unknown,
            Start,
            ReceiveAndProcessFileChunkPackages
        }

        private readonly Stream _targetStream;
        private readonly Stream _sourceStream;
        private long _bytesWritten;

        /// <summary>
        /// Set in SendUsedFileChecksums and used to turn block indices from copy packages into byte
        /// offsets, so the Start phase must run before any copy package is handled.
        /// </summary>
        private int _blockSize;
        /// <summary>
        /// Raised only for literal packages, plain or deflated, with the number of bytes written.
        /// Copied block runs and the empty end marker raise nothing.
        /// </summary>
        public EventHandler<DataReceivedEventArgs> DataReceived;

        public long MaxFileSize { get; set; }

        /// <summary>
        /// Affects only the block size: the larger of this value and the source length is passed to
        /// ComputeBlockSize.
        /// </summary>
        public long EstimatedFileSize { get; set; }

        public bool AllowCompression { get; set; }

        public int FileBufferSize { get; set; }

        protected override TraceSource Source => _source;

        public ReceiveAsyncWorker(Stream targetStream, Stream sourceStream, PackageOrientedStream communicationStream, AsyncCallback callback, object state) : base(communicationStream, callback, state)
        {
            MaxFileSize = Int64.MaxValue;
            FileBufferSize = 2048;

            _targetStream = targetStream;
            _sourceStream = sourceStream;

            NextRSyncProtocolPhase = RSyncReceiverProtocolPhase.Start;
        }

        private RSyncReceiverProtocolPhase RSyncProtocolPhase => (RSyncReceiverProtocolPhase)CurrentPhase;

        private RSyncReceiverProtocolPhase NextRSyncProtocolPhase
        {
            set { NextPhase = (uint)value; }
        }

        protected override void ProcessProtocolInternal(IAsyncResult result)
        {
            switch (RSyncProtocolPhase)
            {
                case RSyncReceiverProtocolPhase.Start:
                    // The hashes are sent synchronously before the first read is started, so the
                    // sender has the block size, the count and the lists before any file data is
                    // expected.
                    SendUsedFileChecksums();

                    _bytesWritten = 0L;

                    NextRSyncProtocolPhase = RSyncReceiverProtocolPhase.ReceiveAndProcessFileChunkPackages;
                    CommunicationStream.BeginReadPackage(ProcessProtocol, this);
                    break;

                case RSyncReceiverProtocolPhase.ReceiveAndProcessFileChunkPackages:

                    long bytesWritten;

                    var pkgRes = CommunicationStream.EndReadPackage(result);

                    switch ((PackageTypes)pkgRes.PackageType)
                    {
                        case PackageTypes.CopyFileChunkPackage:

                            _bytesWritten += ProcessCopyFileChunkPackage(new CopyFileChunkPackage(pkgRes));

                            break;

                        case PackageTypes.WriteFileChunkPackage:

                            bytesWritten = ProcessWriteFileChunkPackage(new WriteFileChunkPackage(pkgRes));

                            // A zero-length write package is the end marker that SenderAsyncWorker
                            // sends after its last data, and no further read is started.
                            if (bytesWritten == 0)
                            {
                                CompleteAction();
                                return;
                            }

                            _bytesWritten += bytesWritten;

                            // Raise event
                            DataReceived?.Invoke(this, new DataReceivedEventArgs(bytesWritten));
                            break;

                        case PackageTypes.DeflatedWriteFileChunkPackage:
                            if (!AllowCompression)
                            {
                                throw new UnauthorizedFeatureUse("Compression not allowed");
                            }

                            bytesWritten = ProcessDeflatedWriteFileChunkPackage(new DeflatedWriteFileChunkPackage(pkgRes));

                            DataReceived?.Invoke(this, new DataReceivedEventArgs(bytesWritten));

                            _bytesWritten += bytesWritten;
                            break;

                        case PackageTypes.CancelUploadPackage:
                            // Cancel completes the action without an error and leaves whatever was
                            // already written in the target stream.
                            CompleteAction();
                            return;

                        default:
                            throw new WrongPackageTypeException(pkgRes, typeof(CopyFileChunkPackage).Name + " or " + typeof(WriteFileChunkPackage).Name + " or " + typeof(DeflatedWriteFileChunkPackage).Name + " or " + typeof(CancelUploadPackage).Name + " expected");
                    }

                    // The check runs only after the package has been written, so the target can
                    // exceed MaxFileSize by up to one package before this throws.
                    if (_bytesWritten > MaxFileSize)
                    {
                        throw new RSyncProtocolException("MaxFileSize exceeded");
                    }

                    CommunicationStream.BeginReadPackage(ProcessProtocol);
                    break;
            }
        }

        private void SendUsedFileChecksums()
        {
            _blockSize = ComputeBlockSize(Math.Max(_sourceStream.Length, EstimatedFileSize));
            // Integer division drops a trailing partial block, which gets no hash. With 10000
            // source bytes and 4096-byte blocks only two blocks are hashed, and the last 1808
            // bytes can only come back as literal data.
            long blockCount = _sourceStream.Length / _blockSize;
            byte[] buffer = new byte[_blockSize];

            ICollection<HashData> hashes = new List<HashData>();

            // send block size and number of checksums
            CommunicationStream.SendPackage(new NumberValuePackage(_blockSize));
            // The order is block size, then count, then checksum lists, which is the order
            // SenderAsyncWorker reads them in.
            CommunicationStream.SendPackage(new NumberValuePackage(blockCount));

            using (StrongHash sh = new StrongHash())
            {
                int i;
                int bytesRead;

                for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
                {
                    // Read may return fewer bytes than requested, so this loops until a whole
                    // block is in the buffer. A zero return means the stream held less data than
                    // its Length reported.
                    for (i = 0; i < _blockSize;)
                    {
                        bytesRead = _sourceStream.Read(buffer, i, _blockSize - i);
                        if (bytesRead == 0)
                        {
                            throw new IOException("unexpected end of file");
                        }
                        i += bytesRead;
                    }

                    // Each block gets a cheap weak hash, which the sender uses to find candidates,
                    // and a strong hash, which confirms them.
                    uint weakHash = WeakHash.ComputeHash(buffer);
                    byte[] md5Hash = sh.ComputeHash(buffer);

                    HashData checksum = new HashData(blockIndex, weakHash, md5Hash);

                    hashes.Add(checksum);

                    // send data in packages
                    if (hashes.Count >= ChecksumsListPackagesLimit)
                    {
                        CommunicationStream.SendPackage(new ChecksumsListPackage(hashes));
                        hashes.Clear();
                    }
                }
            }

            if (hashes.Count > 0)
            {
                CommunicationStream.SendPackage(new ChecksumsListPackage(hashes));
            }
        }

        private long ProcessCopyFileChunkPackage(CopyFileChunkPackage copyPackage)
        {
            // Block indices are zero-based and inclusive. FirstBlockIndex 2 and LastBlockIndex 4
            // with 4096-byte blocks copy 12288 bytes, starting at byte 8192 of the source.
            long position = copyPackage.FirstBlockIndex * _blockSize;
            long count = (copyPackage.LastBlockIndex + 1 - copyPackage.FirstBlockIndex) * _blockSize;

            CopyStream(_sourceStream, position, count, _targetStream);

            return count;
        }

        private long ProcessWriteFileChunkPackage(WriteFileChunkPackage writePackage)
        {
            byte[] data = writePackage.Data;
            long count = data.Length;

            CopyStream(new MemoryStream(data), 0, count, _targetStream);
            return count;
        }

        private long ProcessDeflatedWriteFileChunkPackage(DeflatedWriteFileChunkPackage writePackage)
        {
            byte[] data = writePackage.Data;

            // The data is read through a DeflateStream that leaves the MemoryStream open. Up to
            // OriginalChunkSize decompressed bytes are copied, and the DeflateStream is closed
            // afterwards.
            long copiedBytes = CopyStream(new MemoryStream(data), 0, writePackage.OriginalChunkSize, _targetStream, s => new DeflateStream(s, CompressionMode.Decompress, true), true);

            if (copiedBytes != writePackage.OriginalChunkSize)
            {
                throw new IOException("unexpected end of stream");
            }

            return copiedBytes;
        }

        /// <summary>
        /// Returns the smallest of 4, 8, 16, 32, 64, 128 or 256 KiB that is strictly greater than
        /// fileSize / 18000, and 512 KiB otherwise. A 100 MiB file gives 5825 and therefore 8 KiB,
        /// while an empty file gets 512 KiB.
        /// </summary>
        private int ComputeBlockSize(long fileSize)
        {
            if (fileSize == 0)
            {
                return 512 * 1024;
            }

            long blockSize = fileSize / 18000;
            if (blockSize < 1024 * 4)
            {
                return 1024 * 4;
            }
            else if (blockSize < 1024 * 8)
            {
                return 1024 * 8;
            }
            else if (blockSize < 1024 * 16)
            {
                return 1024 * 16;
            }
            else if (blockSize < 1024 * 32)
            {
                return 1024 * 32;
            }
            else if (blockSize < 1024 * 64)
            {
                return 1024 * 64;
            }
            else if (blockSize < 1024 * 128)
            {
                return 1024 * 128;
            }
            else if (blockSize < 1024 * 256)
            {
                return 1024 * 256;
            }
            else
            {
                return 1024 * 512;
            }
        }

        private void CopyStream(Stream srcStream, long offset, long size, Stream destStream)
        {
            // Identity decorator with no disposal, because disposing it would close the caller's
            // stream, such as the source stream that later copy packages still read from.
            long bytesCopied = CopyStream(srcStream, offset, size, destStream, s => s, false);

            if (bytesCopied != size)
            {
                throw new IOException(String.Format("unexpected end of stream, {0}, {1}", bytesCopied, size));
            }
        }

        private delegate Stream StreamDecorator(Stream stream);

        private long CopyStream(Stream srcStream, long offset, long size, Stream destStream, StreamDecorator sourceStreamDecorator, bool disposeDecoratedStream)
        {
            // Seeks only when needed, so the source stream must support seeking whenever a copy
            // does not start where the previous one ended.
            if (srcStream.Position != offset)
            {
                srcStream.Seek(offset, SeekOrigin.Begin);
            }
            long bytesLeft = size;

            byte[] buffer = new byte[FileBufferSize];

            Stream decoratedSourceStream = sourceStreamDecorator(srcStream);

            int bytesRead;
            long bytesCopied = 0;

            // Each read asks for no more than the bytes still due. Copying 5000 bytes with the
            // default 2048-byte buffer requests 2048, 2048 and 904, and the loop stops once
            // nothing is left or the source runs dry.
            while ((bytesRead = decoratedSourceStream.Read(buffer, 0, (int)Math.Min(buffer.Length, bytesLeft))) != 0)
            {
                destStream.Write(buffer, 0, bytesRead);

                bytesCopied += bytesRead;

                bytesLeft -= bytesRead;
            }

            if (bytesLeft != 0)
            {
                throw new IOException("unexpected end of stream, bytesLeft = " + bytesLeft);
            }
            if (bytesCopied != size)
            {
                throw new IOException(String.Format("unexpected end of stream, bytesRead != size bytesLeft = {0}, size", bytesLeft, size));
            }

            destStream.Flush();

            if (disposeDecoratedStream)
            {
                decoratedSourceStream.Close();
                decoratedSourceStream.Dispose();
            }

            return bytesCopied;
        }

        public override string PhaseToString(uint phase)
        {
            return ((RSyncReceiverProtocolPhase)phase).ToString();
        }
    }
}
