/*
 * Upload-side counter-mode stream; it encrypts on Read, since XORing with the same keystream both
 * encrypts and decrypts, and Write throws NotSupportedException.
 */
using System.IO;
using System;
using EncryptionStreams.Messages;

namespace EncryptionStreams.Crypt {
    public class AesEncryptingStream : AesStreamBase {
        public AesEncryptingStream(Stream baseStream, byte[] key, byte[] nonce) : base(baseStream, key, nonce) { }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new NotSupportedException(MessageStrings.GetText18());
        }
    }
}
