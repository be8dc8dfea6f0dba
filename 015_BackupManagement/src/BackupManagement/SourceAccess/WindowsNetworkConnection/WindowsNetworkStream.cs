/*
 * Exposes a file on a network share as a read-only, seekable Stream that holds no handle between
 * calls. The constructor records the file's last write time and length. Seek and Position only
 * move a private offset. Each Read or ReadByte runs through
 * WindowsNetworkConnection.DoWindowsNetworkTyped with the stream's path, queue and the
 * connection's credentials; it reopens the file, seeks to the offset, reads and advances the
 * offset.
 */
using System;
using System.IO;
using GarraNia.Paths.LocalPaths;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    class WindowsNetworkStream : Stream
    {
        WindowsNetworkQueue _queue;
        WindowsNetworkConnection _connection;
        SmbLocalPath _path;
        FileMode _mode;
        FileShare _share;
        FileAccess _access;
        /// <summary>
        /// Every read compares the file's current last write time with this value, so a file
        /// changed mid-transfer fails with IOException instead of yielding bytes from two versions.
        /// </summary>
        DateTime _initialWriteTime;
        long _position;
        /// <summary>
        /// The length as it was at construction. Length and SeekOrigin.End use it, and it is never
        /// refreshed.
        /// </summary>
        long _lenght;

        public WindowsNetworkStream(WindowsNetworkConnection connection, WindowsNetworkQueue queue, SmbLocalPath path, FileMode fileMode, FileAccess access, FileShare fileShare)
        {
            _queue = queue;
            _path = path;
            _mode = fileMode;
            _share = fileShare;
            _access = access;
            _connection = connection;
            _initialWriteTime = File.GetLastWriteTime(path.FullPath);
            // The file is opened only to read its length and is closed at once; every read reuses
            // the same mode, access and share flags.
            using (var stream = File.Open(path.FullPath, fileMode, access, fileShare))
            {
                _lenght = stream.Length;
            }
        }

        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanTimeout
        {
            get { return false; }
        }

        /// <summary>
        /// Only reading is supported. Write, WriteByte, Flush, SetLength and the Begin/End async
        /// members all throw NotSupportedException.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int WriteTimeout
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void WriteByte(byte value)
        {
            throw new NotSupportedException();
        }

        public override int ReadTimeout
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int EndRead(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override long Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Goes through Seek from the beginning, so a negative value throws IOException.
                Seek(value, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Moves only _position and never touches the file, and positions past the end are
        /// accepted. For example, with _lenght 100, Seek(-10, End) gives 90, and then Seek(-95,
        /// Current) computes -5 and throws, leaving _position at 90.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                if (offset < 0)
                    throw new IOException("Seeking before stream origin");
                _position = offset;
            }
            else if (origin == SeekOrigin.Current)
            {
                var tempPosition = _position + offset;
                if (tempPosition < 0)
                    throw new IOException("Seeking before stream origin");
                _position = tempPosition;
            }
            else if (origin == SeekOrigin.End)
            {
                var tempPosition = _lenght + offset;
                if (tempPosition < 0)
                    throw new IOException("Seeking before stream origin");
                _position = tempPosition;
            }
            return _position;
        }

        public override long Length
        {
            get { return _lenght; }
        }

        public override int ReadByte()
        {


            // Each call opens and closes the file on its own. _position moves only when a byte
            // came back, so at the end it stays put and -1 is returned.
            return WindowsNetworkConnection.DoWindowsNetworkTyped<int>((SmbLocalPath path) => 
            {
                if (File.GetLastWriteTime(_path.FullPath) != _initialWriteTime)
                    throw new IOException("File has changed during transfer.");
                using (var stream = File.Open(_path.FullPath, _mode, _access, _share))
                {
                        stream.Seek(_position, SeekOrigin.Begin);
                        int result = stream.ReadByte();
                        if (result != -1)
                            _position++;
                        return result;
                }
            }, _path, _queue, _connection.ConnectionCredentials, true);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reads through a fresh handle. _position advances by the bytes actually read, which
            // can be fewer than count, and stays unchanged when 0 comes back at or past the end.
            return WindowsNetworkConnection.DoWindowsNetworkTyped<int>((SmbLocalPath path) => 
            {
                if(File.GetLastWriteTime(_path.FullPath) != _initialWriteTime)
                    throw new IOException("File has changed during transfer.");
                using (var stream = File.Open(_path.FullPath, _mode, _access, _share))
                {
                    stream.Seek(_position, SeekOrigin.Begin);
                    int result = stream.Read(buffer, offset, count);
                    if (result > 0)
                        _position += result;
                    return result;
                }
            }, _path, _queue, _connection.ConnectionCredentials, true);
        }

        /// <summary>
        /// No handle is kept between reads, so closing has nothing to release.
        /// </summary>
        public override void Close()
        {
        }
       
    }
}
