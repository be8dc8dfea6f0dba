using System;
using System.IO;
using System.Security.Cryptography;
using CoreStructure.FunctionalSubsystems.Crypt;
using EncryptionStreams.Messages;
using MiddleLayer.Crypt.Exceptions;

namespace EncryptionStreams.Crypt {
    /// <summary>
    /// Provider for AES counter mode streams. The key comes from the crypting properties and the
    /// nonce is fixed per instance, so every stream it creates starts its counter at zero under
    /// that nonce.
    /// </summary>
    public class AesDecoratorProvider : StreamDecoratorProvider {

        private readonly ICryptingProperties cryptingProperties;
        private readonly byte[] nonce;

        /// <summary>
        /// constructor of decoratorProvider
        /// Used to created key and nonce provider for encrypting streams.
        /// </summary>
        /// <param name="errMsg">text of th error message which should be show if something wrong with encryption key</param>
        /// <param name="properties">properties layout which contain key</param>
        /// <param name="nonce">IV used for AES encryption.</param>
        /// <exception cref="EncryptionKeyNotFound"></exception>
        /// <exception cref="ArgumentException">&amp;errMsg can't be empty or null</exception>
        /// <exception cref="ArgumentNullException">properties are null</exception>
        public AesDecoratorProvider(string errMsg, ICryptingProperties properties, byte[] nonce) {
            if (properties == null) {
                throw new ArgumentNullException(MessageStrings.GetText9());
            }
            if (string.IsNullOrEmpty(errMsg)) {
                throw new ArgumentException(MessageStrings.GetText10());
            }
            cryptingProperties = properties;
            if (!properties.IsKeySet) {
                cryptingProperties.LoadKeyAndIV();
                if (!properties.IsKeySet) {
                    throw new EncryptionKeyNotFound(errMsg);
                }
            }
            // The nonce is stored as given. It may be null when built through
            // GetProvider(EncryptionType), and it is first needed when a stream or chunk
            // decryption uses it.
            this.nonce = nonce;
        }

        /// <summary>
        /// Method creates encrypting stream from input stream into encrypted input stream.
        /// </summary>
        /// <param name="inputStream">stream which should be encrypted</param>
        /// <returns>Stream which decorate given stream with encryption</returns>
        public override Stream DecorateUploadStream(Stream inputStream) {
            return new AesEncryptingStream(inputStream, cryptingProperties.Key, nonce);
        }

        /// <summary>
        /// Method creates decrypting stream from input stream into encrypted input stream.
        /// </summary>
        /// <param name="inFs">stream which should be decrypted</param>
        /// <returns>Stream which decorate given stream with decryption</returns>
        public override Stream DecorateDownloadStream(Stream inFs) {
            return new AesDecryptingStream(inFs, cryptingProperties.Key, nonce);
        }

        /// <summary>
        /// Counter mode adds no padding or header, so the encrypted size equals the input length. s
        /// must support Length.
        /// </summary>
        public override long EvaluateUploadStreamSize(Stream s) {
            return s.Length;
        }

        public override byte GetFileDecoratorNumber() {
            return 1;
        }

        /// <summary>
        /// Decrypts a slice of ciphertext that begins at byte fileOffset of the file, without
        /// reading earlier bytes, since the keystream of any block can be computed directly.
        /// </summary>
        public byte[] DecryptAesCtrChunk(byte[] encrypted, long fileOffset) {
            byte[] key = cryptingProperties.Key;
            byte[] result = new byte[encrypted.Length];

            using (AesCryptoServiceProvider alg = new AesCryptoServiceProvider()) {
                alg.Mode = CipherMode.ECB;
                alg.Padding = PaddingMode.None;
                alg.Key = key;

                using (ICryptoTransform encryptor = alg.CreateEncryptor()) {
                    // fileOffset 37 gives startBlock 2 and startOffset 5, so the first 11 bytes
                    // use the tail of block 2's keystream.
                    long startBlock = fileOffset / 16;
                    int startOffset = (int)(fileOffset % 16);

                    byte[] counterBlock = new byte[16];
                    byte[] keyStreamBlock = new byte[16];

                    long counter = startBlock;
                    int resultIdx = 0;

                    // Empty input returns an empty array without encrypting any block.
                    while (resultIdx < encrypted.Length) {
                        // The counter block is nonce bytes 0..11 followed by the counter as 4
                        // big-endian bytes, the same layout as AesStreamBase.FillKeystream, so
                        // both produce the same keystream.
                        Buffer.BlockCopy(nonce, 0, counterBlock, 0, 12);

                        counterBlock[12] = (byte)(counter >> 24);
                        counterBlock[13] = (byte)(counter >> 16);
                        counterBlock[14] = (byte)(counter >> 8);
                        counterBlock[15] = (byte)(counter);

                        // Encrypting the counter block yields the keystream. XOR is its own
                        // inverse, so the same step decrypts.
                        encryptor.TransformBlock(counterBlock, 0, 16, keyStreamBlock, 0);

                        // Only the first block can start mid-block; every later block uses all 16
                        // bytes.
                        int offset = (counter == startBlock) ? startOffset : 0;
                        int toProcess = Math.Min(16 - offset, encrypted.Length - resultIdx);

                        for (int i = offset; i < offset + toProcess; i++) {
                            result[resultIdx] = (byte)(encrypted[resultIdx] ^ keyStreamBlock[i]);
                            resultIdx++;
                        }

                        counter++;
                    }
                }
            }

            return result;
        }
    }
}
