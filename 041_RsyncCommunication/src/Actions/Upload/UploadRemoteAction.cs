/*
 * Base flow for uploading a file or creating a folder over the package stream. PrepareAction
 * measures the upload size through the StreamDecoratorProvider and rewinds the source.
 * ProceedRequestInternal then sends the subclass's init package and, for a non-empty file, runs
 * HandleFileUpload. That method reads the server's temporary size, block length and block
 * checksums. SendFileDifference then walks the decorated source with a rolling weak hash, sending
 * copy commands for blocks the server has and literal, optionally deflated, data for the rest, and
 * finally the MD5 of the whole stream. Progress and BytesTransferred advance as packages go out.
 */
using System;
using System.IO.Compression;
using NLog;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using LorvaRex.RSync;
using RsyncCommunication.Exceptions;
using RSyncLib;
using RSyncLib.Actions;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.Exceptions;
using System.Threading;

namespace RsyncCommunication.Actions.Upload
{
    /// <summary>
    /// A base class for remote adding actions.
    /// </summary>
    public abstract class UploadRemoteAction : RSyncRemoteAction, IUploadRemoteAction
    {
        #region Constants

        /// <summary>
        /// Represents the maximum time in which blocks can be gathered 
        /// in order to send a copy action package.
        /// </summary>
        private const int MatchingBlocksMaxGatherTime = 2000; //ms

        private const int MinServerHashes = 0;

        #endregion

        #region Fields

        /// <summary>
        /// Sizes and wraps the source; the wrapped stream, not _localFileStream, is what
        /// SendFileDifference reads and hashes.
        /// </summary>
        private readonly StreamDecoratorProvider _streamDecoratorProvider;
        protected readonly byte _attributes;
        protected readonly string _contentType;
        protected readonly DateTime _localModificationDate;
        protected readonly Stream _localFileStream;
        /// <summary>
        /// Set only once SendFileDifference starts; when set, Dispose closes it instead of the raw
        /// stream.
        /// </summary>
        protected Stream _decoratedSourceStream;

        private readonly CancellationToken _cancellationToken;

        /// <summary>
        /// Holds the result of Clone on the caller's description; CompressPackages is reassigned on
        /// this instance only.
        /// </summary>
        protected readonly RemoteFileDescription RemoteFileDescription;
        protected bool Folder { get; }
        /// <summary>
        /// Zero until PrepareAction runs, and it stays zero for folders and for a null stream.
        /// </summary>
        protected long FileSize { get; private set; }

        public virtual long Id => _fileId;
        public string SentHashSum { get; private set; }
        public byte[] SentNonce => RemoteFileDescription?.EncryptionNonce;

        /// <summary>
        /// Reused for every strong-hash check during one upload.
        /// </summary>
        private StrongHash _stronHashCalculator = new StrongHash();
        private PackageOrientedStream _stream;
        private TransferDetails _transferDetails;
        /// <summary>
        /// Bytes put on the wire for literal data, counting the compressed size when deflate is
        /// used; it appears only in the error log.
        /// </summary>
        private long _bytesSent;
        /// <summary>
        /// Stays 0 unless a subclass assigns it, as the overwrite action does.
        /// </summary>
        protected long _fileId = 0;
        #endregion

        #region Constructors

        protected UploadRemoteAction(ILoggedUserContext context, DateTime localModificationDate, byte attributes, bool folder, string contentType, Stream localFileStream,
                                   RemoteFileDescription remoteFileDescription, StreamDecoratorProvider streamDecoratorProvider, ILogger logger, CancellationToken cancellationToken) : base(context, logger)
        {
            _localModificationDate = ModificationDateLocalToUtc(localModificationDate);
            _attributes = attributes;
            Folder = folder;
            _contentType = contentType;
            _localFileStream = localFileStream;
            RemoteFileDescription = (RemoteFileDescription)remoteFileDescription.Clone();
            _streamDecoratorProvider = streamDecoratorProvider;
            // Compression is off for encrypted content whatever the caller set, e.g.
            // CompressPackages true with IsEncrypted true leaves it false.
            RemoteFileDescription.CompressPackages = remoteFileDescription.CompressPackages && !remoteFileDescription.IsEncrypted;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Closes the decorated stream if one was made, otherwise the raw source;
        /// SendFileDifference also closes the decorated stream in its finally block.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_decoratedSourceStream == null)
                _localFileStream?.Close();
            else
                _decoratedSourceStream.Close();
        }

        #endregion

        #region Public methods

        protected abstract UploadRequestPackage GenerateInitPackage();

        /// <summary>
        /// A hook run first inside ProceedRequestInternal; it does nothing here.
        /// </summary>
        public virtual void PerformActionIfNeeded()
        {
        }

        #endregion

        #region Method helpers

        private DateTime ModificationDateLocalToUtc(DateTime date)
        {
            return date;
        }

        #endregion

        #region IRemoteAction Members

        public override void PrepareAction()
        {
            base.PrepareAction();
            // Only a file with a stream is measured; the position is reset to 0 so the upload
            // reads from the first byte whatever the measurement did to it.
            if (!Folder && _localFileStream != null)
            {
                FileSize = _streamDecoratorProvider.EvaluateUploadStreamSize(_localFileStream);
                _localFileStream.Position = 0;
            }
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            try
            {
                // The try block covers the hook too, so its failures are logged like transfer
                // failures.
                PerformActionIfNeeded();

                _stream = stream;

                // A file with a stream sends the init package and then its content if non-empty; a
                // folder without a stream or a file without a stream sends only the init package;
                // a folder with a stream throws.
                if (!Folder && _localFileStream != null)
                {
                    _stream.SendPackage(GenerateInitPackage());

                    HandleUploadStarted(_stream);

                    if (FileSize > 0)
                    {
                        HandleFileUpload(_localFileStream);
                    }
                    else
                    {
                        // An empty file sends no data and no hash package; SentHashSum is
                        // FileUtils' hash of zero bytes.
                        SentHashSum = FileUtils.CalculateHashSum(new MemoryStream(new byte[0]));
                    }
                }
                else if (Folder && _localFileStream == null)
                {
                    _stream.SendPackage(GenerateInitPackage());

                    HandleUploadStarted(_stream);

                }
                else if (!Folder && _localFileStream == null)
                {
                    _stream.SendPackage(GenerateInitPackage());

                    HandleUploadStarted(_stream);
                }
                else
                {
                    throw new InvalidOperationException("Unknown operation");
                }
            }
            catch (UploadCancelledException)
            {
            }
            catch (Exception)
            {
                // Cancellation is swallowed by the catch above; other failures are logged with the
                // id, bytes sent and file size, then rethrown unchanged.
                _logger?.Error("{message} {fileId} {bytesSent} {fileSize}", "Error while sending file", _fileId, _bytesSent, FileSize);
                throw;
            }
        }

        /// <summary>
        /// Called right after the init package and before any server reply is read, so a subclass
        /// can run its own exchange first.
        /// </summary>
        protected abstract void HandleUploadStarted(PackageOrientedStream stream);

        #endregion

        #region Send methods

        /// <summary>
        /// The server must reply in this order: a number, its temporary file size; any number of
        /// type-4998 packages; a 5001 package; the block length; the checksum count; then checksum
        /// lists until that many entries have arrived.
        /// </summary>
        private void HandleFileUpload(Stream streamToFile)
        {
            var hashSize = new NumberValuePackage(_stream.ReadPackage());

            RawPackage response;
            // Packages of type 4998 are read and skipped; the first package of any other type must
            // be 5001.
            do
            {
                response = _stream.ReadPackage();
            } while (response.PackageType == 4998);

            if (response.PackageType != 5001)
            {
                throw new WrongPackageTypeException(response, PackageTypes.OperationSuccessfulPackage);
            }

            var blockLength = new NumberValuePackage(_stream.ReadPackage());
            var hashCount = new NumberValuePackage(_stream.ReadPackage());

            var length = blockLength.DataSize;
            var hashesCount = hashCount.DataSize;

            var hashDataTable = new HashDataTable();

            // Lists may hold any number of checksums, and the loop stops once the running count
            // drops to zero or below, e.g. 300 hashes arriving in lists of 128, 128 and 44; a
            // count of 0 reads no list.
            long left = hashesCount;
            while (left > 0)
            {
                ChecksumsListPackage list = new ChecksumsListPackage(_stream.ReadPackage());
                left -= list.Checksums.Count;
                hashDataTable.Add(list.Checksums);
            }

            _transferDetails = new TransferDetails(FileSize, length);
            _bytesSent = 0;
            // The block length is narrowed to int, and the server's temporary size goes in to set
            // the starting progress.
            SendFileDifference(streamToFile, hashDataTable, (int)length, hashSize.DataSize);

        }

        /// <summary>
        /// Percentage of FileBytesProcessed over TransferedFileSize, capped at 100; e.g. 3000 of
        /// 4000 gives 75.
        /// </summary>
        private void UpdateProgress()
        {
            Progress = (_transferDetails.FileBytesProcessed * 100.0f) / _transferDetails.TransferedFileSize;
            if (Progress > 100.0f)
            {
                Progress = 100.0f;
            }
        }

        /// <summary>
        /// Waits for an OperationSuccessfulPackage after each copy command. The counted bytes cover
        /// whole blocks: blocks 2 to 4 with blockSize 1000 give position 2000 and count 3000.
        /// </summary>
        private void SendCopyFileChunkPackage(CopyFileChunkPackage copyFileChunkPkg, long blockSize)
        {
            _stream.SendPackage(copyFileChunkPkg);
            var response = new OperationSuccessfulPackage(_stream.ReadPackage());

            var position = copyFileChunkPkg.FirstBlockIndex * blockSize;
            var count = (copyFileChunkPkg.LastBlockIndex + 1) * blockSize - position;

            BytesTransferred += count;

            // Progress uses _localFileStream.Position, the underlying stream's position, not a
            // count of bytes sent.
            _transferDetails.FileBytesProcessed = _localFileStream.Position;
            UpdateProgress();

        }

        /// <summary>
        /// No acknowledgement is read back for literal chunks, unlike copy commands.
        /// </summary>
        private void SendWriteFileChunkPackage(WriteFileChunkPackage writeFileChunkPkg)
        {
            _stream.SendPackage(writeFileChunkPkg);
            BytesTransferred += writeFileChunkPkg.Data.Length;

            _transferDetails.FileBytesProcessed = _localFileStream.Position;
            UpdateProgress();

        }

        private void SendWriteFileChunkPackage(DeflatedWriteFileChunkPackage writeFileChunkPkg)
        {
            _stream.SendPackage(writeFileChunkPkg);
            // The compressed length is what is added here.
            BytesTransferred += writeFileChunkPkg.Data.Length;

            _transferDetails.FileBytesProcessed = _localFileStream.Position;
            UpdateProgress();

        }

        private void SendHashSum(string hash)
        {
            var package = new FileHashPackage(hash);

            _stream.SendPackage(package);
        }

        /// <summary>
        /// When compression is on, the range is deflated into memory and the smaller form is sent,
        /// with equal sizes going raw. When it is off, compressedSize is long.MaxValue, so the raw
        /// branch always runs. E.g. 10000 bytes deflating to 2400 go as a
        /// DeflatedWriteFileChunkPackage that also carries the original size, 10000.
        /// </summary>
        private void SendData(byte[] data, int offset, int size)
        {
            using (var ms = new MemoryStream(size))
            {
                long compressedSize;
                if (RemoteFileDescription.CompressPackages)
                {
                    // leaveOpen keeps ms usable after disposing the compressor, which writes its
                    // final block so ms.Length is complete.
                    using (var zipStream = new DeflateStream(ms, CompressionMode.Compress, true))
                    {
                        zipStream.Write(data, offset, size);
                        zipStream.Flush();
                    }
                    compressedSize = ms.Length;
                }
                else
                {
                    compressedSize = long.MaxValue;
                }

                if (compressedSize >= size)
                {
                    // The range is copied into an exact-size array because the package takes a
                    // whole array.
                    byte[] chunk = new byte[size];
                    Array.Copy(data, offset, chunk, 0, size);

                    var writeFileChunkPkg = new WriteFileChunkPackage(chunk);
                    SendWriteFileChunkPackage(writeFileChunkPkg);
                    _bytesSent += writeFileChunkPkg.Data.Length;
                }
                else
                {
                    var writeFileChunkPkg = new DeflatedWriteFileChunkPackage(ms.ToArray(), size);
                    SendWriteFileChunkPackage(writeFileChunkPkg);
                    _bytesSent += compressedSize;
                }
            }

        }

        private void SendFileDifference(Stream fileStream, HashDataTable serverHashes, int blockSize, long serverTemporaryFileSize)
        {
            // The buffer is twice the larger of the block size and 32768, e.g. a block size of 700
            // gives 65536 bytes.
            int bufferSize = Math.Max(blockSize, 32768) * 2;
            byte[] buffer = new byte[bufferSize];
            int bytesInBuffer = 0;
            int matchStart = 0;
            int lastMatchEnd = 0;

            //Last byte of the previous checking range
            byte lastByte = 0;

#pragma warning disable SCS0006 // Weak hashing function
            // MD5 covers every byte read from the decorated stream, in read order, whether or not
            // it later matches a block.
            MD5 sumMD5 = MD5.Create();
#pragma warning restore SCS0006 // Weak hashing function
            sumMD5.Initialize();

            // Output target that TransformBlock requires; its contents are not used.
            byte[] lastBuffer = new byte[bufferSize];
            try
            {
                _decoratedSourceStream = _streamDecoratorProvider.DecorateUploadStream(fileStream);

                //Check for negative serverTemporaryFileSize -> invalid serverTemporaryFileSize
                if (serverTemporaryFileSize < 0)
                {
                    // A negative size from the server stops the upload before any data is sent.
                    throw new RSyncInvalidValueReceivedException(nameof(serverTemporaryFileSize), serverTemporaryFileSize,
                        "Oczekiwano liczby nieujemnej.");
                }

                // The initial progress is serverTemporaryFileSize over FileSize, e.g. 5000 of
                // 20000 gives 25; results above 100 or below 0 are reset to 0 rather than clamped.
                if (serverTemporaryFileSize == 0 || FileSize <= 0)
                //if the downloaded file (server part) was 0 or local file empty, then progress = 0%
                {
                    Progress = 0;
                }
                else
                {
                    Progress = (serverTemporaryFileSize * 100f) / FileSize;
                    //check if progress is correct
                    if (Progress > 100)
                    {
                        Progress = 0;
                    }
                    else if (Progress < 0)
                    {
                        Progress = 0;
                    }
                }

                //If no more checksums left, then do not bother checking.
                bool shouldCheckHashes = ShoudContinueCheckingHashes(serverHashes);

                // Time at which the pending copy run began; it is compared against
                // MatchingBlocksMaxGatherTime.
                double lastMatchTicks = 0;
                CopyFileChunkPackage pkg = null;
                bool firstTime = true;
                HashData checkData = new HashData();

                // Each pass stops if either token is cancelled, fills the buffer, feeds the new
                // bytes to MD5, scans for server blocks, sends the settled bytes before matchStart
                // as literal data, then shifts the unsettled tail to the buffer start.
                while (true)
                {
                    if (_cancellationToken.IsCancellationRequested || _userContext.UserAuthToken.Token.IsCancellationRequested)
                        throw new UploadCancelledByUserException();
                    // matchStart and bytesInBuffer flow around the infinite buffer.
                    // bytesInBuffer is only ever incremented by ReadBlockFromSource()
                    // matchStart is only ever incremented in this function.

                    // FIRST, read some data into the buffer, if there's space left
                    int startPoint = bytesInBuffer;
                    // Reads until at least one block is buffered or the source ends; once it ends,
                    // the loop exits before scanning, so the final tail is never matched against
                    // server blocks.
                    bool srcEnded = ReadBlockFromSource(blockSize, buffer, ref bytesInBuffer);

                    // Update hash
                    if (!srcEnded)
                    {
                        // Only the bytes added by this read are hashed, starting at startPoint, so
                        // data kept from earlier passes is not hashed twice.
                        sumMD5.TransformBlock(buffer, startPoint, bytesInBuffer - startPoint, lastBuffer, 0);
                    }
                    else
                    {
                        // We're done reading, don't bother the hash. Just send the last copy commands
                        sumMD5.TransformFinalBlock(buffer, startPoint, bytesInBuffer - startPoint);
                    }

                    // Check end of data case
                    if (srcEnded)
                        break;


                    // NEXT, check for matches in the buffer
                    // Everything in 0..matchStart-1 was checked and stored as data or blocks
                    if (shouldCheckHashes)
                    {
                        // checkEnd is the exclusive end of the candidate block at matchStart; a
                        // block is tested only once all of its bytes are buffered.
                        int checkEnd = matchStart + blockSize;

                        while (shouldCheckHashes && checkEnd <= bytesInBuffer)
                        {
                            // After a fresh start or a jump past a match, the window has no
                            // previous hash to roll from.
                            if (firstTime)
                            {
                                // For the block at [matchStart] we don't have convenient previous
                                // data to check. We need to calculate from cold.
                                checkData.WeakHash = WeakHash.ComputeHash(buffer, matchStart, (uint)blockSize);
                                firstTime = false;
                            }
                            else
                            {
                                // The following checks are helped with extra state, lastByte

                                checkData.WeakHash = WeakHash.RollHash(checkData.WeakHash,
                                                                           blockSize, lastByte,
                                                                           buffer[checkEnd - 1]);
                            }

                            // A weak-hash hit only leads to a strong-hash check; a block counts
                            // only when GetEntry finds the strong hash too.
                            if (serverHashes.Contains(checkData.WeakHash))
                            {
                                // The weak hash may be a fluke, but finding the strong hash in the block 
                                // means it was a hit
                                checkData.StrongHash = _stronHashCalculator.ComputeHash(buffer, matchStart, blockSize);

                                HashData entry = serverHashes.GetEntry(checkData);
                                if (entry != null)
                                {
                                    //// OK, we have a block.
                                    // Was there any data we need to send first?
                                    if (matchStart > lastMatchEnd)
                                    {
                                        // Unmatched bytes between the last match and this block
                                        // are sent first, so the server receives data and blocks
                                        // in file order.
                                        SendData(buffer, lastMatchEnd, (matchStart - lastMatchEnd));
                                        lastMatchEnd = matchStart;
                                    }

                                    //// Now, send a block command to the server
                                    bool mustAddCopyAction = false;
                                    if (pkg != null)
                                    {

                                        // Extends the pending run when this match is the next
                                        // server block and the tick difference since the run
                                        // began, divided by 10000, is at most 2000; e.g. a pending
                                        // run of blocks 5–7 and a match on block 8 becomes 5–8.
                                        if (pkg.LastBlockIndex + 1 == entry.BlockNumber
                                            && (GetCurrentTicks() - lastMatchTicks) / 10000 <= MatchingBlocksMaxGatherTime)
                                        {
                                            pkg.LastBlockIndex = entry.BlockNumber;
                                        }
                                        else
                                        {
                                            // Otherwise, we need to send the last copy action
                                            // and begin a new match
                                            SendCopyFileChunkPackage(pkg, blockSize);
                                            mustAddCopyAction = true;
                                        }
                                    }
                                    else
                                    {
                                        // If we didn't have a previous copy action, just prepare one
                                        mustAddCopyAction = true;
                                    }
                                    if (mustAddCopyAction)
                                    {
                                        // A new run starts at this block, and its start time is
                                        // recorded.
                                        pkg = new CopyFileChunkPackage(entry.BlockNumber, entry.BlockNumber);
                                        lastMatchTicks = GetCurrentTicks();
                                    }

                                    // Move past the current block
                                    matchStart = checkEnd;
                                    checkEnd = matchStart + blockSize;
                                    lastMatchEnd = matchStart;
                                    // After a match the window jumps a whole block, so the next
                                    // weak hash is computed from scratch.
                                    firstTime = true;
                                    continue;
                                }
                            }

                            // No block found where we checked.
                            // Move match forward
                            lastByte = buffer[matchStart];
                            // The window slides by one byte; lastByte keeps the byte leaving it
                            // for RollHash.
                            matchStart++;
                            checkEnd++;

                            //CopyAction collection complete
                            if (pkg != null)
                            {
                                // Any miss ends the pending copy run, which is sent at once.
                                SendCopyFileChunkPackage(pkg, blockSize);
                                pkg = null;
                            }
                        }
                    }
                    else
                    {
                        //Fast forward matchStart
                        matchStart = bytesInBuffer;
                    }

                    // No more possible blocks in range, so send data
                    if (matchStart > lastMatchEnd)
                    {
                        // Everything before matchStart is settled and not a block start, so it
                        // goes out as literal data.
                        SendData(buffer, lastMatchEnd, (matchStart - lastMatchEnd));
                        lastMatchEnd = matchStart;
                    }

                    // OK, from matchStart up is uncertain data.
                    // Move the data down in the buffer to reuse the space.
                    Array.Copy(buffer, lastMatchEnd, buffer, 0, bytesInBuffer - lastMatchEnd);
                    // The unsettled tail moves to index 0, e.g. 65536 bytes buffered with
                    // lastMatchEnd at 64900 leaves 636 bytes; a pending copy run carries over to
                    // the next pass.
                    bytesInBuffer -= lastMatchEnd;
                    lastMatchEnd = 0;
                    matchStart = 0;

                    // Need to have this set for the first time in the new block
                    firstTime = true;
                }

                // Command outstanding, send it
                if (pkg != null)
                {
                    // A run still pending at the end of the source is sent before the remaining
                    // literal bytes, keeping file order.
                    SendCopyFileChunkPackage(pkg, blockSize);
                    pkg = null;
                }

                // Bytes left after the last pass, including those from the final read, go out as
                // literal data.
                if (lastMatchEnd < bytesInBuffer)
                {
                    // We have data still in buffer?!
                    SendData(buffer, lastMatchEnd, (bytesInBuffer - lastMatchEnd));
                }

                // EOF... send the final known file hash
                SentHashSum = MathUtils.ConvertHashTable(sumMD5.Hash);

                // The hash of the whole stream ends the upload and is also kept in SentHashSum.
                SendHashSum(SentHashSum);
            }
            finally
            {
                // Closes the decorated stream even on failure or cancellation; Dispose closes it
                // again later.
                _decoratedSourceStream?.Close();
            }
        }

        /// <summary>
        /// With no server checksums every byte is sent as literal data and no block is looked up.
        /// </summary>
        private bool ShoudContinueCheckingHashes(HashDataTable serverHashes)
        {
            var result = serverHashes.Count > 0;
            _logger?.Debug("{message} {chouldContinueCheckingHashes}", "Determined if hash checking should be continued", result);
            return result;

        }


        #endregion

        #region Readers

        /// <summary>
        /// Reads from the current count toward the buffer end, looping until at least length bytes
        /// are held. It returns true only when a read returns 0, which can happen after bytes were
        /// already added in the same call; e.g. with length 1000 and 300 held, reads of 500 and
        /// then 0 leave 800 bytes and return true.
        /// </summary>
        private bool ReadBlockFromSource(int length, byte[] buffer, ref int numberOfBytesInBuffer)
        {
            bool isSourceEnded = false;
            do
            {
                int bytesRead = _decoratedSourceStream.Read(buffer, numberOfBytesInBuffer, buffer.Length - numberOfBytesInBuffer);
                if (bytesRead == 0)
                {
                    // EOF!
                    isSourceEnded = true;
                    break;
                }
                else
                    numberOfBytesInBuffer += bytesRead;

            } while (numberOfBytesInBuffer < length);
            return isSourceEnded;
        }

        #endregion
    }
}
