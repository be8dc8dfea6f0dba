/*
 * A read-only, seekable stream over a file on a share, where each read reopens the file through
 * the queue's worker. The constructor records the file's length and last write time. Each Read or
 * ReadByte runs through DoWindowsNetworkTyped: it checks that the write time has not changed, then
 * opens the file, seeks to the stream's own _position, reads and advances. Writes, async calls,
 * timeouts, Flush and SetLength throw NotSupportedException, and Close does nothing.
 */
using System;
using System.IO;
using GarraNia.Paths.LocalPaths;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
	/// <summary>
	/// Provides a stream for reading and writing operations on source file on networkPath.
	/// </summary>
	internal class WindowsNetworkStream :
		Stream
	{
		private WindowsNetworkQueue _queue;
		private WindowsNetworkConnection _connection;
		private SmbLocalPath _path;
		private FileMode _mode;
		private FileShare _share;
		private FileAccess _access;
		private DateTime _initialWriteTime;
		public WindowsNetworkStream(WindowsNetworkConnection connection, WindowsNetworkQueue queue, SmbLocalPath path, FileMode fileMode, FileAccess access, FileShare fileShare)
		{
			_queue = queue;
			_path = path;
			_mode = fileMode;
			_share = fileShare;
			_access = access;
			_connection = connection;
			// Baseline for the change check done before every read.
			_initialWriteTime = File.GetLastWriteTime(path.FullPath);
			// The length is captured once, so Length and seeking from End do not reflect later
			// growth of the file.
			using (var stream = File.Open(path.FullPath, fileMode, access, fileShare))
				_lenght = stream.Length;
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
		/// <summary>
		/// Position is kept here because every read opens a new FileStream, which starts at zero.
		/// </summary>
		long _position;
		public override long Position
		{
			get
			{
				return _position;
			}
			set
			{
				Seek(value, SeekOrigin.Begin);
			}
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
			// Positions past Length are accepted; a later read there gets whatever FileStream
			// returns at end of file.
			if (origin == SeekOrigin.Begin)
			{
				if (offset < 0)
				{
					throw new IOException("Seeking before stream origin");
				}
				_position = offset;
			}
			else if (origin == SeekOrigin.Current)
			{
				// Example: position 10 with offset -4 gives 6; offset -11 would give -1 and
				// throws.
				var newPosition = _position + offset;
				if (newPosition < 0)
				{
					throw new IOException("Seeking before stream origin");
				}
				_position = newPosition;
			}
			else if (origin == SeekOrigin.End)
			{
				// End is treated as the stream length: with length 100 and offset 0 the position
				// becomes 100.
				var newPosition = _lenght + offset;
				if (newPosition < 0)
				{
					throw new IOException("Seeking before stream origin");
				}
				_position = newPosition;
			}
			return _position;
		}
		long _lenght;
		public override long Length
		{
			get
			{
				return _lenght;
			}
		}
		public override int ReadByte()
		{
			return WindowsNetworkConnection.DoWindowsNetworkTyped(path =>
			{
				// Any change to the write time since construction aborts the read, so a transfer
				// never mixes two versions of the file.
				if(File.GetLastWriteTime(_path.FullPath) != _initialWriteTime)
				{
					throw new IOException("File has changed during transfer.");
				}
				using (var stream = File.Open(_path.FullPath, _mode, _access, _share))
				{
					stream.Seek(_position, SeekOrigin.Begin);
					var result = stream.ReadByte();
					// -1 means end of file, so the position stays put.
					if (result != -1)
					{
						_position++;
					}
					return result;
				}
			}, _path, _queue, _connection.ConnectionCredentials, true);
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			return WindowsNetworkConnection.DoWindowsNetworkTyped(path =>
			{
				if (File.GetLastWriteTime(_path.FullPath) != _initialWriteTime)
				{
					throw new IOException("File has changed during transfer.");
				}
				using (var stream = File.Open(_path.FullPath, _mode, _access, _share))
				{
					stream.Seek(_position, SeekOrigin.Begin);
					var result = stream.Read(buffer, offset, count);
					// Advances by the bytes actually read, which can be fewer than count.
					if (result > 0)
					{
						_position += result;
					}
					return result;
				}
			}, _path, _queue, _connection.ConnectionCredentials, true);
		}

		/// <summary>
		/// Empty because no file handle is held between reads.
		/// </summary>
		public override void Close()
		{
		}
	}
}
