/*
 * Cuts the input into chunks wherever TriggeringFunction fires or the input ends, encrypts each
 * chunk separately with a fresh encryptor from the same key and IV, and prefixes it with a 4-byte
 * ciphertext length. ChunkedCryptoStream pulls chunks through CreateChunkStream, and an empty
 * chunk marks the end.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using MiddleLayer.Crypt;

namespace EncryptionStreams.Decryption {
    /// <summary>
    /// Encrypts the input in chunks whose ends are chosen by the triggering function.
    /// Each chunk is prefixed with its encrypted length.
    /// </summary>
    internal class ChunkEncryptingStream : ChunkedCryptoStream {
        /// <summary>
        /// Computes the total length of all encrypted chunks and rewinds the input.
        /// </summary>
        public long GetEncryptedLength() {
            // Counts the chunks a read would produce, headers included, by consuming the input,
            // then rewinds it and restores pendingChunk so reading starts over.
            long length = 0L;
            MemoryStream firstChunk = pendingChunk;
            innerStream.Position = 0L;
            for (var chunk = (MemoryStream)CreateChunkStream(); chunk.Length > 0L; chunk = (MemoryStream)CreateChunkStream()) {
                length += chunk.Length;
            }
            innerStream.Position = 0L;
            pendingChunk = firstChunk;
            return length;
        }

        public ChunkEncryptingStream(Stream stream, SymmetricAlgorithm algorithm, MemoryStream firstChunk) : this(stream, algorithm) {
            pendingChunk = firstChunk;
        }

        /// <summary>
        /// A ready chunk handed out by the next CreateChunkStream call before any input is read.
        /// </summary>
        private MemoryStream pendingChunk = null;

        public ChunkEncryptingStream(Stream stream, SymmetricAlgorithm algorithm)
            : base(new BufferedStream(stream), algorithm, new TriggeringFunction()) {
        }

        protected override Stream CreateChunkStream() {
            if (pendingChunk != null) {
                MemoryStream chunk = pendingChunk;
                pendingChunk = null;
                return chunk;
            }

            var chunkStream = new MemoryStream();
            // Placeholder header, overwritten once the ciphertext size is known.
            chunkStream.Write(BitConverter.GetBytes(0), 0, 4);
            ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv);
            var cryptoStream = new CryptoStream(chunkStream, encryptor, CryptoStreamMode.Write);
            var bufferedStream = new BufferedStream(cryptoStream);

            bool reading = true;
            int bytesRead = 0;
            do {
                int value = innerStream.ReadByte();
                if (value != -1) {
                    bufferedStream.WriteByte((byte)value);
                    bytesRead++;
                    if (triggering.Push(value)) {
                        reading = false;
                    }
                } else {
                    reading = false;
                }
            } while (reading);

            bufferedStream.Flush();
            // An empty chunk gets no final block, so it stays at the 4 header bytes and is cut to
            // zero below as the end signal.
            if (bytesRead > 0) {
                cryptoStream.FlushFinalBlock();
            }

            chunkStream.Position = 0L;
            // Writes the first four of the eight bytes BitConverter gives for the long; for
            // example 10 plain bytes padded to one 32-byte block give a header of 32 and a 36-byte
            // chunk.
            chunkStream.Write(BitConverter.GetBytes(chunkStream.Length - 4L), 0, 4);
            chunkStream.Position = 0L;
            if (chunkStream.Length == 4L) {
                chunkStream.SetLength(0L);
            }
            return chunkStream;
        }
    }
}
