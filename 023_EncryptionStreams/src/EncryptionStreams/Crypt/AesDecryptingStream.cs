/*
 * Download-side counter-mode stream: reading returns base-stream bytes XORed with the keystream,
 * CanWrite is false and Write throws NotSupportedException.
 */
using System;
using System.IO;
using EncryptionStreams.Messages;

namespace EncryptionStreams.Crypt {

    public class AesDecryptingStream : AesStreamBase {

        public AesDecryptingStream(Stream baseStream, byte[] key, byte[] nonce) : base(baseStream, key, nonce) { }

        public override bool CanWrite => false;

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException(MessageStrings.GetText17());
        }
    }
}
