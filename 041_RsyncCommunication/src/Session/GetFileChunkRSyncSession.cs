/*
 * Downloads one file from the server as a sequence of chunks read strictly in order. StartTransfer
 * connects, authenticates and requests the file by its database id. It then wraps the reply data
 * in buffering and the decorator provider's download decoration. GetFileChunk reads consecutive
 * chunks from that decorated stream, and EndTransfer closes the protocol session and disposes
 * everything. Calls must follow that order, because _decoratedStream stays null until
 * StartTransfer succeeds.
 */
using Communication;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using System;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RsyncCommunication.Exceptions;

using System.IO;

namespace RsyncCommunication.Session
{
    class GetFileChunkRSyncSession : RSyncSession, IGetFileChunkRSyncSession
    {

        /// <summary>
        /// Disposed together with the session in Dispose.
        /// </summary>
        private readonly IFileSystemHandle _transferredFileHandle;
        private readonly uint _transferId;
        private readonly IFile _transferredFile;
        private readonly StreamDecoratorProvider _decoratorProvider;

        public long FileSize { get { return _transferredFile.Size; } }

        private Stream _decoratedStream = null;

        /// <summary>
        /// Offset that the next GetFileChunk call must ask for; it grows by the requested chunk
        /// size on each call.
        /// </summary>
        private long _predictedOffset = 0;


        public GetFileChunkRSyncSession(ILoggedUserContext context, IUserSessionMaintainer sessionMaintainer, IPEndPointCreator serverConnectionPointCreator, 
            IFileSystemHandle transferredFileHandle, uint transferId,
            StreamDecoratorProvider decoratorProvider,
            ITcpClientFactory tcpClientFactory, 
            RSyncSession.TransferLimitDelegate uploadSpeedLimit,
            RSyncSession.TransferLimitDelegate downloadSpeedLimit,
            ILogger logger) : base(context, sessionMaintainer, serverConnectionPointCreator, tcpClientFactory, uploadSpeedLimit, downloadSpeedLimit, logger)
        {
            if (transferredFileHandle == null)
            {
                throw new ArgumentNullException("transferredItemHandle");
            }

            _transferredFileHandle = transferredFileHandle;
            _transferId = transferId;
            // The handle's element is cast to IFile, so a handle to a non-file element fails here
            // with InvalidCastException.
            _transferredFile = (IFile)transferredFileHandle.GetElement();
            this._decoratorProvider = decoratorProvider;
        }

        protected override void CreatePackageStream(Stream baseStream)
        {
            BaseStream = new PackageOrientedStream(baseStream);
        }

        public uint TransferId { get { return _transferId; } }

        public void StartTransfer()
        {
            base.Connect();
            base.Authenticate();

            RunWithExceptionTranslation(() =>
            {
                BaseStream.SendPackage(new DownloadFileByPartsPackage(_transferredFileHandle.GetElement().DatabaseId.Value));
                // The reply must be a success package before any file data is read from the
                // stream.
                new OperationSuccessfulPackage(BaseStream.ReadPackage());
                // 32 KiB buffer over a data stream built with FileSize; the decorator provider
                // wraps the result for reading.
                _decoratedStream = _decoratorProvider.DecorateDownloadStream(new BufferedStream(new BufferedDataStream(BaseStream, FileSize), 32768));
                return true;
            });
        }

        public byte[] GetFileChunk(long offset, uint chunkSize)
        {
            return RunWithExceptionTranslation(() =>
            {
                // Chunks must come in sequence: with chunkSize 4096 the offsets are 0, 4096, 8192.
                // Any other offset throws ArgumentException, which passes through the translation
                // unchanged.
                if (_predictedOffset != offset)
                {
                    throw new ArgumentException("offset - niepoprawna kolejność pobieranych kawałków");
                }
                else
                {
                    _predictedOffset += chunkSize;
                }

                byte[] result = new byte[chunkSize];
                int readBytesCount = 0;
                int lastReadCount;
                // A single Read may return fewer bytes than asked, so reading loops until
                // chunkSize bytes are gathered or Read returns 0.
                while (readBytesCount < chunkSize && (lastReadCount = _decoratedStream.Read(result, readBytesCount, (int)chunkSize - readBytesCount)) > 0)
                {
                    readBytesCount += lastReadCount;
                }

                // Reads repeat until the chunk is full or the stream ends, so at the end of the file
                // the buffer is trimmed to what was read; 0 bytes gives an empty array.
                if (readBytesCount != chunkSize)
                {
                    Array.Resize(ref result, readBytesCount);
                }
                 
                return result;
            });
        }

        public void EndTransfer()
        {
            RunWithExceptionTranslation(() =>
            {
                // Closing sends OK, expects the server's success reply, then answers with OK
                // before disposing.
                base.SendSessionCloseCommand();
                OperationSuccessfulPackage op = new OperationSuccessfulPackage(BaseStream.ReadPackage());
                BaseStream.SendOk();
                Dispose();
                
                return true;
            });
        }

        public override void Dispose()
        {
            // Base disposal closes the connection; the file handle is disposed after it.
            base.Dispose();
            _transferredFileHandle.Dispose();
        }
    }
}
