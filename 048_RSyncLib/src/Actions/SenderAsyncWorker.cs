/*
 * Sending side of the block-based delta transfer. After reading the block size and the block
 * count, it collects the receiver's checksum lists into a HashDataTable. It then scans the local
 * stream with a rolling weak hash and confirms weak hits with a strong hash. Matched blocks go out
 * as copy packages, with consecutive blocks merged; everything else goes out as literal packages,
 * deflated when that is smaller. An empty write package ends the run, and an MD5 of all bytes read
 * is kept in Md5.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.Exceptions;

namespace RSyncLib.Actions
{
    internal class SenderAsyncWorker : AsyncWorker
    {
        /// <summary>
        /// Each member names the step to run on the next ProcessProtocol call. The constructor
        /// starts at TemporaryFileSizePkgReceived, which consumes nothing and only issues the first
        /// read.
        /// </summary>
        private enum RSyncSenderProtocolPhase
        {
            Unknown,
            Start,
            TemporaryFileSizePkgReceived,
            BlockSizePkgReceived,
            NumberOfBlocksPkgReceived,
            ControlBlocks,
            SendFileDifference,
            Done,
        }

        private readonly Stream _stream;

        private int _blockSize;
        /// <summary>
        /// Number of hashes still expected from the receiver, counted down as each checksum list
        /// arrives.
        /// </summary>
        private long _numberOfBlocksPkg;

        /// <summary>
        /// Bytes of literal data put on the wire, counting the compressed size for deflated
        /// packages.
        /// </summary>
        private long _bytesSent;

        private RSyncLib.Checksums.HashDataTable _serverHashes;
        private const int MinServerHashes = 0;
        /// <summary>
        /// Largest block size accepted, equal to the largest size
        /// ReceiveAsyncWorker.ComputeBlockSize returns.
        /// </summary>
        private const int MaxBlockSize = 512 * 1024;

        private RSyncSenderProtocolPhase RSyncProtocolPhase => (RSyncSenderProtocolPhase)CurrentPhase;

        private RSyncSenderProtocolPhase NextRSyncProtocolPhase
        {
            set { NextPhase = (uint)value; }
        }

        public bool CompressPackages { get; set; }
        private readonly TraceSource _source = new TraceSource("SenderAsyncWorker");

        public SenderAsyncWorker(Stream stream, PackageOrientedStream communicationStream, AsyncCallback callback, object state) : base(communicationStream, callback, state)
        {
            _stream = stream;

            NextPhase = (uint)RSyncSenderProtocolPhase.TemporaryFileSizePkgReceived;
        }

        protected override void ProcessProtocolInternal(IAsyncResult result)
        {
            switch (RSyncProtocolPhase)
            {
                case RSyncSenderProtocolPhase.TemporaryFileSizePkgReceived:
                    NextRSyncProtocolPhase = RSyncSenderProtocolPhase.BlockSizePkgReceived;
                    CommunicationStream.BeginReadPackage(ProcessProtocol);
                    break;

                case RSyncSenderProtocolPhase.BlockSizePkgReceived:

                    var blockSizePkg = new NumberValuePackage(CommunicationStream.EndReadPackage(result));
                    // Checked before use because the block size sets the size of the scan buffers
                    // allocated in SendFileDifference.
                    if (blockSizePkg.DataSize <= 0 || blockSizePkg.DataSize > MaxBlockSize)
                    {
                        throw new RSyncProtocolException("Invalid block size");
                    }
                    _blockSize = (int)blockSizePkg.DataSize;

                    NextRSyncProtocolPhase = RSyncSenderProtocolPhase.NumberOfBlocksPkgReceived;
                    CommunicationStream.BeginReadPackage(ProcessProtocol);
                    break;

                case RSyncSenderProtocolPhase.NumberOfBlocksPkgReceived:

                    var numberOfBlocksPkg = new NumberValuePackage(CommunicationStream.EndReadPackage(result));
                    _numberOfBlocksPkg = numberOfBlocksPkg.DataSize;

                    _serverHashes = new HashDataTable();

                    // When no blocks are announced, no list follows, so the code jumps straight to
                    // sending the whole stream as literal data.
                    if (_numberOfBlocksPkg > 0)
                    {
                        NextRSyncProtocolPhase = RSyncSenderProtocolPhase.ControlBlocks;
                        CommunicationStream.BeginReadPackage(ProcessProtocol);
                    }
                    else
                    {
                        goto case RSyncSenderProtocolPhase.SendFileDifference;
                    }
                    break;

                case RSyncSenderProtocolPhase.ControlBlocks:

                    var package = new ChecksumsListPackage(CommunicationStream.EndReadPackage(result));

                    // The phase repeats until the announced count is used up. A count of 2500 from
                    // ReceiveAsyncWorker arrives as three lists.
                    _numberOfBlocksPkg -= package.Checksums.Count;

                    _serverHashes.Add(package.Checksums);

                    if (_numberOfBlocksPkg > 0)
                    {
                        NextRSyncProtocolPhase = RSyncSenderProtocolPhase.ControlBlocks;
                        CommunicationStream.BeginReadPackage(ProcessProtocol);
                    }
                    else
                    {
                        goto case RSyncSenderProtocolPhase.SendFileDifference;
                    }
                    break;

                case RSyncSenderProtocolPhase.SendFileDifference:
                    // The diff is sent synchronously. Only the closing empty
                    // WriteFileChunkPackage, which ReceiveAsyncWorker treats as the end marker, is
                    // sent asynchronously, and its completion lands in Done.
                    SendFileDifference();
                    NextRSyncProtocolPhase = RSyncSenderProtocolPhase.Done;
                    CommunicationStream.BeginSendPackage(new WriteFileChunkPackage(new byte[0]), ProcessProtocol, null);
                    break;

                case RSyncSenderProtocolPhase.Done:
                    CommunicationStream.EndSendPackage(result);
                    CompleteAction();
                    break;
            }
        }

        private void SendFileDifference()
        {
            // At least two blocks and never under 64 KiB: 4096-byte blocks give 65536 bytes and
            // 512 KiB blocks give 1 MiB, which leaves room for a full window plus newly read data.
            int BufferSize = Math.Max(_blockSize, 32768) * 2;

            byte[] buffer = new byte[BufferSize];
            int bufEnd = 0;
            int offset = 0;             // start of block
            int bufPos = 0;             // doesn't include prior matched blocks
            byte oldByte = 0;           // needed for rolling checksum
            // When the receiver sent no hashes, every byte is sent as literal data.
            bool checkSums = ShoudContinueCheckingHashes(_serverHashes);
            long lastMatchTicks = 0L; // time in ticks 100 ns
            // A run of consecutive matched blocks that has not been sent yet, held back so that
            // following blocks can be merged into the same copy package.
            CopyFileChunkPackage pendingChunkPkg = null;
            bool recalculateComputedWeakHash = true;

            //MD5
            MD5 md5 = MD5.Create();
            md5.Initialize();

            byte[] outputBuffer = new byte[BufferSize];

            using (StrongHash sh = new StrongHash())
            {
                for (; ; )
                {
                    // fill up buffer
                    int oldBufEnd = bufEnd;
                    // Tops the buffer up until it holds at least one block, or stops at the end of
                    // the stream.
                    bool reachedEOF = ReadBlockFromSource(_blockSize, buffer, ref bufEnd);

                    if (!reachedEOF)
                    {
                        // Only the bytes added by this read, starting at oldBufEnd, are hashed, so
                        // every byte of the stream enters the MD5 exactly once and in order.
                        md5.TransformBlock(buffer, oldBufEnd, bufEnd - oldBufEnd, outputBuffer, 0);
                    }
                    else
                    {
                        // On the end-of-stream pass the bytes still in the buffer are not matched
                        // against hashes. They stay between bufPos and bufEnd and go out as
                        // literal data after the loop.
                        md5.TransformFinalBlock(buffer, oldBufEnd, bufEnd - oldBufEnd);
                    }

                    // end of file reached
                    if (reachedEOF)
                        break;

                    // checksum match
                    if (checkSums)
                    {
                        int k = offset + _blockSize;
                        HashData localHash = new HashData ();
                        while (checkSums && k <= bufEnd)
                        {
                            if (recalculateComputedWeakHash)
                            {
                                // A fresh window gets a full weak hash. After that the hash is
                                // rolled one byte at a time, removing oldByte and adding buffer[k
                                // - 1].
                                localHash.WeakHash = WeakHash.ComputeHash(buffer, offset, (uint)_blockSize);
                                recalculateComputedWeakHash = false;
                            }
                            else
                            {
                                localHash.WeakHash = WeakHash.RollHash(localHash.WeakHash, _blockSize, oldByte, buffer[k - 1]);
                            }

                            // The strong hash is computed only when the table knows the weak hash.
                            if (_serverHashes.Contains(localHash.WeakHash))
                            {
                                localHash.StrongHash = sh.ComputeHash(buffer, offset, _blockSize);
                                // A null result is treated as no match, and the window slides on
                                // below.
                                HashData match = _serverHashes.GetEntry(localHash);
                                if (match != null)
                                {
                                    bool emitPendingChunk = false;
                                    // Literal bytes in front of the matched block are sent first,
                                    // so the receiver appends everything in stream order.
                                    if (offset > bufPos)
                                    {
                                        SendData(buffer, bufPos, offset - bufPos);
                                        bufPos = offset;
                                    }
                                    // If blocks 5, 6 and 7 match one after another, they go out as
                                    // one package covering 5 to 7. lastMatchTicks is set only when
                                    // a run starts, so the 2000 ms limit bounds the age of the
                                    // whole run, not the gap between two blocks.
                                    if (pendingChunkPkg != null)
                                    {
                                        // current block continues consecutively following previously sent block
                                        // and maximum inter-block delay constraint over multiple blocks
                                        // is not exceeded
                                        if (pendingChunkPkg.LastBlockIndex + 1 == match.BlockNumber &&
                                            (GetCurrentTicks() - lastMatchTicks) / TimeSpan.TicksPerMillisecond <= 2000)
                                        {
                                            // extend current pending chunk to also cover current block
                                            pendingChunkPkg.LastBlockIndex = match.BlockNumber;
                                        }
                                        else
                                        {
                                            // current block does not follow previously sent block
                                            // or the maximum inter-block delay is exceeded:
                                            // send current pending chunk and prepare another pending chunk
                                            SendCopyFileChunkPackage(pendingChunkPkg, _blockSize);
                                            emitPendingChunk = true;

                                            // remove already checked lower block match information
                                            _serverHashes.RemoveLowerEntries(match.BlockNumber);

                                            // we have to check strong hashes again because removed entries were needed for checksum calculation
                                            checkSums = ShoudContinueCheckingHashes(_serverHashes);
                                        }
                                    }
                                    else
                                    {
                                        emitPendingChunk = true;
                                    }

                                    if (emitPendingChunk)
                                    {
                                        // prepare new pending chunk
                                        pendingChunkPkg = new CopyFileChunkPackage(match.BlockNumber, match.BlockNumber);
                                        lastMatchTicks = GetCurrentTicks();
                                    }

                                    // The matched block is consumed whole: the window jumps to the
                                    // byte after it, and nothing up to that point is left waiting
                                    // to be sent as literal data.
                                    offset = k;
                                    k = offset + _blockSize;
                                    bufPos = offset;

                                    // start new weak checksum recalculation
                                    recalculateComputedWeakHash = true;
                                    continue;
                                }
                            }
                            // No match, so the window slides by one byte, and the byte leaving it
                            // is kept for the next rolling step.
                            oldByte = buffer[offset];
                            offset++;
                            k++;

                            // no block match for the next input byte: send pending blocks to server
                            if (pendingChunkPkg != null)
                            {
                                // The pending copy must go out before the byte just passed over,
                                // which will be sent as literal data, so that the output stays in
                                // stream order.
                                SendCopyFileChunkPackage(pendingChunkPkg, _blockSize);
                                pendingChunkPkg = null;
                            }
                        }
                    }
                    else
                    {
                        offset = bufEnd; /* no need to keep any of this */
                    }

                    // send leftovers
                    if (offset > bufPos)
                    {
                        // Bytes that cannot start a matching block are sent now. The tail from
                        // offset onward is kept for the next read.
                        SendData(buffer, bufPos, offset - bufPos);
                        bufPos = offset;
                    }

                    // Moves the unsent tail to the front of the buffer. With bufEnd 10000 and
                    // bufPos 7000, 3000 bytes move to index 0 and bufEnd becomes 3000.
                    Array.Copy(buffer, bufPos, buffer, 0, bufEnd - bufPos);
                    bufEnd -= bufPos;
                    bufPos = 0;
                    offset = 0;

                    // start new weak checksum recalculation
                    recalculateComputedWeakHash = true;
                }

                // we are done
                // send pending chunk package
                if (pendingChunkPkg != null)
                {
                    // A run still pending at the end of the stream comes before the tail in stream
                    // order, so it is sent first.
                    SendCopyFileChunkPackage(pendingChunkPkg, _blockSize);
                    pendingChunkPkg = null;
                }

                // send leftovers
                if (bufPos < bufEnd)
                {
                    SendData(buffer, bufPos, bufEnd - bufPos);
                }
                // The hash is final here because TransformFinalBlock ran on the end-of-stream
                // pass, and EndSend reads it from Md5.
                Md5 = md5.Hash;
                md5.Clear();
            }
        }

        public byte[] Md5 { get; private set; }

        private long GetCurrentTicks()
        {
            return DateTime.Now.Ticks;
        }

        /// <summary>
        /// Reads as much as fits after numberOfBytesInBuffer until at least length bytes are held.
        /// Returns true once Read returns 0, and any bytes read before that stay in the buffer.
        /// </summary>
        private bool ReadBlockFromSource(int length, byte[] buffer, ref int numberOfBytesInBuffer)
        {
            bool eof = false;
            int bytesRead;
            do
            {
                bytesRead = _stream.Read(buffer, numberOfBytesInBuffer, buffer.Length - numberOfBytesInBuffer);
                if (bytesRead == 0)
                {
                    eof = true;
                    break;
                }

                numberOfBytesInBuffer += bytesRead;
            } while (numberOfBytesInBuffer < length);

            return eof;
        }

        private void SendData(byte[] data, int offset, int size)
        {
            using (MemoryStream dataStream = new MemoryStream(size))
            {
                long compressedSize;

                // The data is deflated into memory first. leaveOpen keeps dataStream usable, and
                // its Length is read only after disposing the DeflateStream has written the final
                // compressed bytes.
                if (CompressPackages)
                {
                    using (DeflateStream deflatedDataStream = new DeflateStream(dataStream, CompressionMode.Compress, true))
                    {
                        deflatedDataStream.Write(data, offset, size);
                        deflatedDataStream.Flush();
                    }

                    compressedSize = dataStream.Length;

                }
                else
                {
                    // With compression off, the largest possible value forces the plain branch
                    // below.
                    compressedSize = Int64.MaxValue;
                }


                // Compressed output is used only when it is strictly smaller: 100 bytes that
                // deflate to 120 are sent plain.
                if (compressedSize >= size)
                {
                    byte[] partOfData = new byte[size];
                    Array.Copy(data, offset, partOfData, 0, size);
                    WriteFileChunkPackage writeFileChunkPackage = new WriteFileChunkPackage(partOfData);

                    SendWriteFileChunkPackage(writeFileChunkPackage);
                    _bytesSent += writeFileChunkPackage.Data.Length;
                }
                else
                {
                    // The second argument is the uncompressed length, which the receiver uses to
                    // read and check the decompressed byte count.
                    DeflatedWriteFileChunkPackage deflatedWritePackage = new DeflatedWriteFileChunkPackage(dataStream.ToArray(), size);
                    SendWriteFileChunkPackage(deflatedWritePackage);
                    _bytesSent += compressedSize;
                }
            }

        }

        private void SendWriteFileChunkPackage(BaseFileChunkPackage baseFileChunkPackage)
        {
            CommunicationStream.SendPackage(baseFileChunkPackage);
        }

        private void SendCopyFileChunkPackage(CopyFileChunkPackage copyFileChunkPkg, long blockSize)
        {
            CommunicationStream.SendPackage(copyFileChunkPkg);
        }

        private static bool ShoudContinueCheckingHashes(HashDataTable serverHashes)
        {
            return serverHashes.Count > 0;
        }

        public override string PhaseToString(uint phase)
        {
            return ((RSyncSenderProtocolPhase)phase).ToString();
        }

        protected override TraceSource Source => _source;
    }
}
