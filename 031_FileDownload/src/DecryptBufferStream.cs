using System;
using System.IO;

namespace FileDownload
{
    /// <summary>
    /// Read-only view of a response stream that fills every read as far as the stream goes, so
    /// the decrypting stream gets whole chunk headers and chunks from a network stream that hands
    /// out partial reads.
    /// </summary>
    internal class DecryptBufferStream : Stream
    {
        private readonly Stream _innerStream;

        public DecryptBufferStream(Stream innerStream)
        {
            _innerStream = innerStream;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int totalRead = 0;
            int read;
            while (totalRead < count && (read = _innerStream.Read(buffer, offset + totalRead, count - totalRead)) > 0)
            {
                totalRead += read;
            }
            return totalRead;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
