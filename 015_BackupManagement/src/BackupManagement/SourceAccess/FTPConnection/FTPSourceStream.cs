/*
 * Exposes an FTP download answer as a Stream. Reads go to the answer's body stream and add the
 * bytes read to the position. Length asks the answer first and falls back to the connection.
 * Disposing logs the close, then releases the body stream and the answer. Seeking, writing,
 * setting the length and setting the position all throw NotSupportedException.
 */
using System;
using System.IO;
using System.Net;
using GarraNia.Paths.LocalPaths;
using Helpers;
using NLog;

namespace BackupManagement.SourceAccess.FTPConnection
{
    /// <summary>
    /// Read-only, forward-only stream over the answer to an FTP download; disposing it closes the
    /// answer and so the data connection.
    /// </summary>
    class FTPSourceStream : Stream
    {
        private readonly FTPSourceConnection _connection;
        private readonly FtpWebResponse _response;
        private readonly FtpLocalPath _path;
        private readonly Stream _stream;
        private readonly ILogger _logger;
        private long _position;

        public FTPSourceStream(ILoggedUserContext userContext, FTPSourceConnection connection, FtpWebResponse response, FtpLocalPath path, ILogger logger)
        {
            _connection = connection;
            _response = response;
            _path = path;
            _logger = logger;
            // The body stream is taken once, at construction, so every later Read uses that same
            // stream.
            _stream = response.GetResponseStream();
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        /// <summary>
        /// The size the server announced with the answer, else the size in the folder listing.
        /// </summary>
        public override long Length => _response.ContentLength >= 0 ? _response.ContentLength : _connection.GetLength(_path);

        public override long Position
        {
            get => _position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The position grows by the bytes actually read, which may be fewer than count, and a
            // read of 0 leaves it unchanged. Example: reads of 4096 and then 1000 bytes leave
            // Position at 5096.
            int read = _stream.Read(buffer, offset, count);
            _position += read;
            return read;
        }

        /// <summary>
        /// A read-only stream has nothing to flush, so this is empty rather than throwing.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        /// <summary>
        /// Release happens only on the explicit Dispose path. The body stream is disposed before
        /// the answer is closed, and the connection object itself is left open.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _logger?.Debug("{message} {path}", "FTP download closed", _path.FullPath);
                _stream.Dispose();
                _response.Close();
            }
            base.Dispose(disposing);
        }
    }
}
