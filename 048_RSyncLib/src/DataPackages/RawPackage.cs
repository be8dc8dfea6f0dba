/*
 * Frames a typed binary message as a 2-byte type code and a 4-byte payload length, both handled
 * through BitConverter, followed by the payload. A package for sending uses the type constructor,
 * typed Write calls into an in-memory BinaryWriter, and GetBytesToSend to prepend the header. A
 * received package comes through the Stream constructor or through BeginRead and EndBeginRead,
 * after which typed Read calls consume the payload in order. Each Read is checked against the
 * bytes left. Strings and byte arrays travel as a 4-byte count followed by the bytes, with UTF-8
 * for text.
 */
using System;
using System.IO;
using System.Text;
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages
{
    public class RawPackage
    {
        /// <summary>
        /// Upper bound on the declared payload length, 32 * 1024 * 1024 = 33,554,432 bytes. Both
        /// the Stream constructor and HeaderReceived check it before allocating a payload buffer.
        /// </summary>
        public const int MAX_PACKAGE_SIZE = 32 * 1024 * 1024; // in bytes

        byte[] _data;
        /// <summary>
        /// Set only by the Stream constructor or EndBeginRead; every Read method depends on it.
        /// </summary>
        BinaryReader _packageContentsReader;
        /// <summary>
        /// Created only by the type constructor; GetBytesToSend and every Write method depend on
        /// it.
        /// </summary>
        readonly MemoryStream _outputStream;
        readonly BinaryWriter _packageContentsWriter;
        readonly System.Text.Encoding encoding = new UTF8Encoding();

        ushort _packageType;
        public ushort PackageType
        {
            get
            {
                return _packageType;
            }
        }

        public RawPackage(ushort packageType)
        {
            _packageType = packageType;
            _outputStream = new MemoryStream();
            _packageContentsWriter = new BinaryWriter(_outputStream, encoding);
        }

        /// <summary>
        /// Reads the header and then exactly the declared payload; a stream that ends early throws
        /// StreamEndedUnexpectedlyException.
        /// </summary>
        public RawPackage(Stream inputStream)
        {
            _packageType = HeaderReadPackageType(inputStream);
            uint packageSize = HeaderReadPackageLength(inputStream);

            if (packageSize > MAX_PACKAGE_SIZE) {
                throw new MalformedDataRecievedException(
                    string.Format("Package length too big: {0} ({1} max).", packageSize, MAX_PACKAGE_SIZE));
            }

            int intPackageSize = (int)packageSize;

            _data = RawReadBytes(inputStream, intPackageSize);
            _packageContentsReader = new BinaryReader(new MemoryStream(_data), encoding);
        }

        private RawPackage() { }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so the loop keeps filling the rest of the
        /// buffer until count bytes have arrived. A count of 0 returns an empty array without
        /// reading.
        /// </summary>
        byte[] RawReadBytes(Stream inputStream, int count)
        {
            byte[] result = new byte[count];
            int totalBytesRead = 0;

            while (totalBytesRead < count) {
                int bytesRead = inputStream.Read(result, totalBytesRead, count - totalBytesRead);
                totalBytesRead += bytesRead;
                // A zero-byte read means the stream has ended, so with bytes still missing this is
                // an error rather than a short result.
                if (bytesRead == 0 && totalBytesRead < count) {
                    throw new StreamEndedUnexpectedlyException(
                        string.Format("bytesRead == 0 && totalBytesRead < count ({0} && {1})",
                                bytesRead == 0,
                                totalBytesRead < count)
                    );
                }
            }

            return result;
        }

        ushort HeaderReadPackageType(Stream inputStream)
        {
            return BitConverter.ToUInt16(RawReadBytes(inputStream, 2), 0);
        }

        uint HeaderReadPackageLength(Stream inputStream)
        {
            return BitConverter.ToUInt32(RawReadBytes(inputStream, 4), 0);
        }

        /// <summary>
        /// Position plus bytesToRead is computed as a long, so the sum cannot overflow. For a
        /// 10-byte payload at position 8, reading an Int32 gives 12 &gt; 10 and throws
        /// MalformedDataRecievedException instead of reading past the end.
        /// </summary>
        void PerformStreamLengthCheck(int bytesToRead)
        {
            Stream stream = _packageContentsReader.BaseStream;
            long afterReadingPosition = bytesToRead + stream.Position;
            if (afterReadingPosition > stream.Length) {
                throw new MalformedDataRecievedException(
                    string.Format("There are no enough data in recieved package. Package size: {0}, Current Position: {1}, Bytes To Read: {2}", 
                        stream.Length, stream.Position, bytesToRead));
            }
        }

        internal string ReadString()
        {
            byte[] stringAsMemory = ReadBytesArray();

            return encoding.GetString(stringAsMemory);
        }

        internal byte ReadByte()
        {
            PerformStreamLengthCheck(1);
            return _packageContentsReader.ReadByte();
        }

        internal byte[] ReadBytesArray()
        {
            int count = ReadInt32();
            // A negative count passes this check and is then refused by BinaryReader.ReadBytes
            // with ArgumentOutOfRangeException.
            PerformStreamLengthCheck(count);

            return _packageContentsReader.ReadBytes(count);            
        }

        internal int[] ReadInt32Array()
        {
            int length = ReadInt32();

            // The bound int.MaxValue / 4 = 536,870,911 keeps length * sizeof(int) from overflowing
            // int in the check below. A negative or larger length throws ArgumentException.
            if (length < 0 || length > int.MaxValue / sizeof(int)) {
                throw new ArgumentException();
            }

            PerformStreamLengthCheck(length * sizeof(int));
            
            int[] result = new int[length];
            for(int i = 0; i < length; i++) {
                result[i] = _packageContentsReader.ReadInt32();
            }
                                                                                                          
            return result;
        }

        internal bool ReadBool()
        {
            PerformStreamLengthCheck(1);
            return _packageContentsReader.ReadBoolean();
        }

        internal short ReadInt16()
        {
            PerformStreamLengthCheck(2);
            return _packageContentsReader.ReadInt16();
        }

        internal ushort ReadUInt16()
        {
            PerformStreamLengthCheck(2);
            return _packageContentsReader.ReadUInt16();
        }

        internal int ReadInt32()
        {
            PerformStreamLengthCheck(4);
            return _packageContentsReader.ReadInt32();
        }

        internal uint ReadUInt32()
        {
            PerformStreamLengthCheck(4);
            return _packageContentsReader.ReadUInt32();
        }

        internal long ReadInt64()
        {
            PerformStreamLengthCheck(8);
            return _packageContentsReader.ReadInt64();
        }

        internal ulong ReadUInt64()
        {
            PerformStreamLengthCheck(8);
            return _packageContentsReader.ReadUInt64();
        }

        internal byte[] ReadBytes(int count)
        {
            PerformStreamLengthCheck(count);
            return _packageContentsReader.ReadBytes(count);
        }

        /// <summary>
        /// Flushes the writer first so every buffered write is in _outputStream, then returns the
        /// header and payload in one array.
        /// </summary>
        internal byte[] GetBytesToSend()
        {
            _packageContentsWriter.Flush();
            // The header is 2 bytes of type plus 4 bytes of payload length. WriteString("ab")
            // alone gives a 6-byte payload (a 4-byte count plus 2 bytes) and a 12-byte result.
            byte[] bytesLoaded = new byte[2 + 4 + _outputStream.Length];
            int position = 0;

            byte[] packageTypeSerialized = BitConverter.GetBytes(PackageType);
            Array.Copy(packageTypeSerialized, 0, bytesLoaded, position, packageTypeSerialized.Length);
            position += packageTypeSerialized.Length;

            byte[] streamLength = BitConverter.GetBytes((uint)_outputStream.Length);
            Array.Copy(streamLength, 0, bytesLoaded, position, streamLength.Length);
            position += streamLength.Length;

            byte[] packageData = _outputStream.ToArray();
            Array.Copy(packageData, 0, bytesLoaded, position, packageData.Length);

            return bytesLoaded;
        }

        internal void WriteString(string value)
        {
            byte[] stringAsBuffer = encoding.GetBytes(value);

            WriteBytesArray(stringAsBuffer);
        }

        internal void WriteByte(byte value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteBool(bool value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteBytesArray(byte[] data)
        {
            WriteInt32(data.Length);
            _packageContentsWriter.Write(data);
        }

        internal void WriteInt32Array(int[] array)
        {
        }

        internal void WriteInt16(Int16 value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteUInt16(ushort value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteInt32(int value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteUInt32(uint value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteInt64(long value)
        {
            _packageContentsWriter.Write(value);
        }

        /// <summary>
        /// Takes a long and writes its eight bytes; ReadUInt64 reads them back as a ulong, so
        /// callers pass a ulong cast to long.
        /// </summary>
        internal void WriteUInt64(long value)
        {
            _packageContentsWriter.Write(value);
        }

        internal void WriteBytes(byte[] data)
        {
            _packageContentsWriter.Write(data);
        }

        /// <summary>
        /// Starts an asynchronous read by requesting the 6-byte header into the state's buffer,
        /// with HeaderReceived as the callback. The returned state is what EndBeginRead takes.
        /// </summary>
        public static IAsyncResult BeginRead(Stream _baseStream, AsyncCallback callback, object state)
        {
            var _reader = new FixedSizeReader(_baseStream);
            var stateObject = new InternalReadState(callback, state);
            stateObject.Buffer = new byte[6];
            stateObject.Reader = _reader;
            _reader.BeginRead(stateObject.Buffer, 0, stateObject.Buffer.Length, HeaderReceived, stateObject);
            return stateObject;
        }

        static void HeaderReceived(IAsyncResult result)
        {
            var thisPtr = result.AsyncState as InternalReadState;

            try {
                thisPtr.Reader.EndRead(result);
                thisPtr.RawPackage = new RawPackage();
                // Bytes 0-1 of the header hold the type and bytes 2-5 the payload length, the
                // layout GetBytesToSend writes.
                thisPtr.RawPackage._packageType = BitConverter.ToUInt16(thisPtr.Buffer, 0);
                uint packageSize = BitConverter.ToUInt32(thisPtr.Buffer, 2);
                // An oversized length ends the read with MalformedDataRecievedException stored for
                // EndBeginRead, before any payload buffer is allocated.
                if (packageSize > MAX_PACKAGE_SIZE) {
                    thisPtr.Exception = new MalformedDataRecievedException(
                        string.Format("Package length too big: {0} ({1} max).", packageSize, MAX_PACKAGE_SIZE));
                    thisPtr.Complete();
                    return;
                }
                // A zero length needs no second read; Buffer is cleared so the branch below
                // completes at once with an empty payload.
                if (packageSize > 0) {
                    thisPtr.Buffer = new byte[packageSize];
                } else {
                    thisPtr.Buffer = null;
                }
            } catch (Exception e) {
                // Errors are wrapped in IOException and stored rather than thrown, because this
                // runs as a callback; EndBeginRead rethrows them.
                thisPtr.Exception = new IOException("exception while reading from stream", e);
                thisPtr.Complete();
                return;
            }

            if (thisPtr.Buffer != null) {
                try {
                    thisPtr.Reader.BeginRead(thisPtr.Buffer, 0, thisPtr.Buffer.Length, ContentReceived, thisPtr);
                } catch (Exception e) {
                    thisPtr.Exception = new IOException("exception while reading from stream", e);
                    thisPtr.Complete();
                }
            } else {
                thisPtr.RawPackage._data = new byte[] { };
                thisPtr.Complete();
            }
        }

        /// <summary>
        /// Takes the filled buffer as the payload and completes. A failed read is stored as an
        /// IOException, and Complete runs in both cases.
        /// </summary>
        static void ContentReceived(IAsyncResult result)
        {
            var thisPtr = result.AsyncState as InternalReadState;

            try {
                thisPtr.Reader.EndRead(result);
                thisPtr.RawPackage._data = thisPtr.Buffer;
                thisPtr.Buffer = null;
            } catch (Exception e) {
                thisPtr.Exception = new IOException("exception while reading from stream", e);
            }
            thisPtr.Complete();
        }

        public static RawPackage EndBeginRead(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
                throw new ArgumentNullException("asyncResult");

            var thisPtr = asyncResult as InternalReadState;

            if (thisPtr == null)
                throw new InvalidOperationException();

            // Blocks the caller by spinning until the callbacks have marked the state complete.
            System.Threading.SpinWait.SpinUntil(() => asyncResult.IsCompleted);

            if (thisPtr.Exception != null)
                throw thisPtr.Exception;

            var result = thisPtr.RawPackage;
            // The reader is built here and not in the callbacks, so Read calls work only after
            // EndBeginRead has returned.
            result._packageContentsReader = new BinaryReader(new MemoryStream(result._data), Encoding.UTF8);

            return result;
        }
    }

    /// <summary>
    /// Per-read state passed between BeginRead, HeaderReceived, ContentReceived and EndBeginRead;
    /// it is also the IAsyncResult handed to the caller.
    /// </summary>
    class InternalReadState : LazyAsyncResult
    {
        public InternalReadState(AsyncCallback callback, object userState)
            : base (callback, userState)
        {
        }

        /// <summary>
        /// Holds the 6-byte header first, then the payload buffer. It becomes null once the payload
        /// belongs to the RawPackage or when there is no payload.
        /// </summary>
        public byte[] Buffer
        {
            get;
            set;
        }

        public LazyAsyncResult UserAsyncResult
        {
            get;
            set;
        }

        public FixedSizeReader Reader
        {
            get;
            set;
        }

        public RawPackage RawPackage
        {
            get;
            set;
        }
    }

}
