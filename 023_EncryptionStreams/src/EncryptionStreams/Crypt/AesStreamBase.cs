/*
 * Implements AES in counter mode as a forward-only read stream: an ECB encryptor turns counter
 * blocks, built from a 12-byte nonce and the byte position, into keystream, and Read XORs that
 * keystream into data taken from the base stream. AesEncryptingStream and AesDecryptingStream
 * share this Read unchanged. Seeking, Length and setting Position throw, so data must be read from
 * its start.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace EncryptionStreams.Crypt {
    /// <summary>
    /// Base of AES counter mode streams; data read from the base stream is combined with the keystream.
    /// </summary>
    public abstract class AesStreamBase : Stream {
        protected Stream baseStream;
        protected ICryptoTransform encryptor;
        protected long position;
        protected int keystreamPos;
        protected int blockSize;
        protected byte[] nonce;
        protected byte[] counterBlock;
        protected byte[] keystream;

        /// <summary>
        /// Only the first 12 bytes of nonce are copied, so a shorter array makes Array.Copy throw;
        /// keystreamPos starts at blockSize so the first byte read builds the first keystream
        /// block.
        /// </summary>
        protected AesStreamBase(Stream baseStream, byte[] key, byte[] nonce) {
            this.nonce = new byte[16];
            Array.Copy(nonce, 0, this.nonce, 0, 12);
            this.baseStream = baseStream;
            blockSize = 16;
            position = 0L;
            counterBlock = new byte[blockSize];
            keystream = new byte[blockSize];
            keystreamPos = blockSize;

            using (var aes = new AesCryptoServiceProvider()) {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                aes.IV = this.nonce;
                encryptor = aes.CreateEncryptor();
            }
        }

        /// <summary>
        /// Counter is position / 16, written big-endian into bytes 12-15, so only its low 32 bits
        /// reach the block; for example position 40 gives counter 2, the same layout
        /// DecryptAesCtrChunk builds from a file offset.
        /// </summary>
        protected void FillKeystream() {
            Buffer.BlockCopy(nonce, 0, counterBlock, 0, 12);
            long counter = position / blockSize;
            counterBlock[12] = (byte)(counter >> 24);
            counterBlock[13] = (byte)(counter >> 16);
            counterBlock[14] = (byte)(counter >> 8);
            counterBlock[15] = (byte)counter;
            encryptor.TransformBlock(counterBlock, 0, blockSize, keystream, 0);
            keystreamPos = 0;
        }

        /// <summary>
        /// The stream owns both the base stream and the encryptor and disposes them together.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                encryptor.Dispose();
                baseStream.Dispose();
            }
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count) {
            int bytesRead = baseStream.Read(buffer, offset, count);
            if (bytesRead == 0) {
                return 0;
            }

            // A refill happens each time keystreamPos reaches blockSize, every 16 bytes, so
            // position is then a multiple of 16.
            for (int i = 0; i < bytesRead; i++) {
                if (keystreamPos == blockSize) {
                    FillKeystream();
                }
                buffer[offset + i] ^= keystream[keystreamPos++];
                position++;
            }
            return bytesRead;
        }

        public override bool CanRead => baseStream.CanRead;

        public override bool CanSeek => false;

        public override long Length => throw new NotSupportedException();

        public override long Position {
            get => position;
            set => throw new NotSupportedException();
        }

        public override bool CanWrite => baseStream.CanWrite;

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void Flush() => baseStream.Flush();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
