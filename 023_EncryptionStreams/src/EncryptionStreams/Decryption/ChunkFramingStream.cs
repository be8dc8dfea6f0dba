/*
 * Wraps the encrypted chunk stream and checks its framing while passing bytes through unchanged:
 * Read runs a two-state machine that gathers each 4-byte length header, even when split across
 * reads, then skips that many body bytes. When the inner stream ends, EncryptionFailedException is
 * thrown unless the data stopped exactly at a chunk boundary. Writes, seeks and length calls go
 * straight to the inner stream.
 */
using System;
using System.IO;
using MiddleLayer.Crypt.Exceptions;

namespace EncryptionStreams.Decryption {
    /// <summary>
    /// Passes data through and checks that it ends after a complete length-prefixed chunk.
    /// </summary>
    internal class ChunkFramingStream : Stream {
        private Stream innerStream;
        /// <summary>
        /// Body bytes of the current chunk not yet seen, taken from the header with
        /// BitConverter.ToInt32 in machine byte order.
        /// </summary>
        private int remainingData;
        private FramingState state = FramingState.Header;
        private readonly byte[] header = new byte[4];
        private int remainingHeader = 4;

        public ChunkFramingStream(Stream innerStream) {
            this.innerStream = innerStream;
        }

        public override void Flush() {
            innerStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin) {
            return innerStream.Seek(offset, origin);
        }

        public override void SetLength(long value) {
            innerStream.SetLength(value);
        }

        /// <summary>
        /// Disposes the inner stream at most once, clearing the field.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (innerStream != null) {
                innerStream.Dispose();
                innerStream = null;
            }
        }

        public override int Read(byte[] buffer, int offset, int count) {
            int bytesRead = innerStream.Read(buffer, offset, count);
            int processed = 0;
            while (processed != bytesRead) {
                if (state == FramingState.Header) {
                    int toCopy = Math.Min(remainingHeader, bytesRead - processed);
                    // Bytes land at index 4 - remainingHeader, so a header split as 1 + 3 bytes
                    // over two reads is rebuilt in order.
                    Array.Copy(buffer, offset + processed, header, 4 - remainingHeader, toCopy);
                    remainingHeader -= toCopy;
                    processed += toCopy;
                    if (remainingHeader == 0) {
                        state = FramingState.Data;
                        remainingData = BitConverter.ToInt32(header, 0);
                    }
                } else if (state == FramingState.Data) {
                    int toSkip = Math.Min(remainingData, bytesRead - processed);
                    remainingData -= toSkip;
                    processed += toSkip;
                    if (remainingData == 0) {
                        state = FramingState.Header;
                        remainingHeader = 4;
                    }
                }
            }

            // A zero-count read is not taken as end of input. Example: header 32, then 20 body
            // bytes, then end leaves remainingData 12 and throws; header 32, 32 bytes, then end
            // passes.
            if (bytesRead == 0 && count != 0) {
                if (state != FramingState.Header || remainingHeader != 4) {
                    throw new EncryptionFailedException();
                }
            }
            return bytesRead;
        }

        public override void Write(byte[] buffer, int offset, int count) {
            innerStream.Write(buffer, offset, count);
        }

        public override bool CanRead => innerStream.CanRead;

        public override bool CanSeek => innerStream.CanSeek;

        public override bool CanWrite => innerStream.CanWrite;

        public override long Length => innerStream.Length;

        public override long Position {
            get => innerStream.Position;
            set => innerStream.Position = value;
        }

        private enum FramingState {
            Header,
            Data
        }
    }
}
