/*
 * Base for read-only streams whose output is the chunks made one at a time by the subclass's
 * CreateChunkStream, joined in order. Read creates the first chunk lazily, then fills the caller's
 * buffer across chunk boundaries, disposing each chunk once it returns 0 and asking for the next.
 * An empty chunk ends the data, so Read then returns fewer bytes than asked, or 0. Position,
 * Length, Seek, Flush and Write throw NotSupportedException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using MiddleLayer.Crypt;

namespace EncryptionStreams.Decryption {
    /// <summary>
    /// Read-only stream that serves data from a sequence of chunk streams.
    /// </summary>
    internal abstract class ChunkedCryptoStream : Stream {
        protected Stream innerStream;
        protected SymmetricAlgorithm algorithm;
        protected byte[] key;
        protected byte[] iv;
        protected TriggeringFunction triggering;
        private Stream currentChunk;

        /// <summary>
        /// Creates the next chunk; an empty stream means there is no more data.
        /// </summary>
        protected abstract Stream CreateChunkStream();

        /// <summary>
        /// Key and IV are read from the algorithm once here; subclasses use these fields for every
        /// chunk.
        /// </summary>
        public ChunkedCryptoStream(Stream innerStream, SymmetricAlgorithm algorithm, TriggeringFunction triggering) {
            this.innerStream = innerStream;
            this.algorithm = algorithm;
            key = algorithm.Key;
            iv = algorithm.IV;
            this.triggering = triggering;
        }

        public override void Close() {
            innerStream.Close();
        }

        public override int Read(byte[] buffer, int offset, int count) {
            if (currentChunk == null) {
                currentChunk = CreateChunkStream();
            }

            int totalRead = 0;
            int read = ReadFromChunks(buffer, offset, count);
            totalRead += read;
            // Keeps pulling until the buffer is full or a pass yields nothing, as after the empty
            // end chunk.
            while (read > 0 && totalRead < count) {
                read = ReadFromChunks(buffer, offset + totalRead, count - totalRead);
                totalRead += read;
            }
            return totalRead;
        }

        /// <summary>
        /// Reads the current chunk until the buffer is full or it returns 0; on 0 it swaps in the
        /// next chunk and reads from that too. Example: count 100 with 36 bytes left gives 36, then
        /// a 0 that switches chunks, then up to 64 from the new one. Past the end, each call still
        /// asks CreateChunkStream for another chunk.
        /// </summary>
        private int ReadFromChunks(byte[] buffer, int offset, int count) {
            int totalRead = 0;
            int read;
            bool readMore;
            do {
                read = currentChunk.Read(buffer, offset + totalRead, count - totalRead);
                totalRead += read;
                readMore = totalRead < count && read > 0;
            } while (readMore);

            if (read == 0) {
                currentChunk.Close();
                currentChunk.Dispose();
                currentChunk = CreateChunkStream();
            }

            do {
                read = currentChunk.Read(buffer, offset + totalRead, count - totalRead);
                totalRead += read;
                readMore = totalRead < count && read > 0;
            } while (readMore);

            return totalRead;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override void Flush() {
            throw new NotSupportedException();
        }

        public override long Length => throw new NotSupportedException();

        public override long Position {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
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
