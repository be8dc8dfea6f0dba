/*
 * Turns a package-oriented stream into a read-only, forward-only byte stream of a known length.
 * Read appends the data of whole packages to an in-memory buffer until enough unread bytes are
 * held, then copies them out. Any surplus from the last package stays buffered for the next call.
 * Once more than 1 MB of the buffer has been consumed, the unread tail is moved into a fresh
 * buffer and the consumed bytes are dropped.
 */
using RSyncLib;
using RSyncLib.DataPackages;
using System;
using System.IO;

namespace RsyncCommunication {
    class BufferedDataStream : Stream {
        PackageOrientedStream _stream;
        MemoryStream _memStream;
        long _dataLength;
        /// <summary>
        /// dataLength is the total number of bytes this stream will deliver; Read never returns
        /// bytes past it.
        /// </summary>
        public BufferedDataStream(PackageOrientedStream stream, long dataLength) {
            _stream = stream;
            _memStream = new MemoryStream();
            _dataLength = dataLength;
        }

        public override bool CanRead {
            get { return true; }
        }

        public override bool CanSeek {
            get { return false; }
        }

        public override bool CanWrite {
            get { return false; }
        }

        public override void Flush() {
            throw new NotSupportedException();
        }

        public override long Length {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Total bytes returned so far; Read compares it with _dataLength to cap each request.
        /// </summary>
        long _position = 0;
        public override long Position {
            get {
                return _position;
            }
            set {
                throw new NotSupportedException(); 
            }
        }
        /// <summary>
        /// Offset in _memStream of the first byte not yet returned; everything before it has
        /// already been read and is discarded by CutIfNeed.
        /// </summary>
        int _currentInMemoryPosition = 0;
        const int _cutSize = 1024 * 1024;

        public override int Read(byte[] buffer, int offset, int count) {
            // Caps the request at the bytes left in the payload: with _dataLength 10, _position 8
            // and count 5, only 2 bytes are read, and once the payload is used up the result is 0.
            int readBytes = (int)(_position + count <= _dataLength ? count : _dataLength - _position);
            // Moving to the end makes each package write append after the data already buffered.
            _memStream.Seek(0, SeekOrigin.End);
            // Pulls whole packages until the unread part of the buffer covers readBytes; a package
            // larger than needed leaves its remainder buffered for later calls.
            while(_memStream.Length - _currentInMemoryPosition < readBytes) {
                var p = new FileDataPackage(_stream.ReadPackage());
                _memStream.Write(p.Data, 0, p.Data.Length);
            }
            _memStream.Seek(_currentInMemoryPosition, SeekOrigin.Begin);
            int res = _memStream.Read(buffer, offset, readBytes);
            _position += res;
            _currentInMemoryPosition += res;
            CutIfNeed();
            return res;
        }

        private void CutIfNeed() {
            // When more than 1,048,576 bytes have been consumed, the unread tail is copied from
            // the backing array into a new stream and the read offset restarts at 0.
            if(_currentInMemoryPosition > _cutSize) {
                var stream = new MemoryStream();
                stream.Write(_memStream.GetBuffer(), _currentInMemoryPosition, (int)(_memStream.Length - _currentInMemoryPosition));
                _currentInMemoryPosition = 0;
                stream.Position = 0;
                _memStream.Close();
                _memStream.Dispose();
                _memStream = stream;
            }
        }

        public override long Seek(long offset, SeekOrigin origin) {
            throw new NotSupportedException();
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException();
        }
    }
}
