using System;
using System.IO;
using System.Security.Cryptography;
using CoreStructure.FunctionalSubsystems.Crypt;
using EncryptionStreams.Decryption;
using EncryptionStreams.Messages;
using MiddleLayer.Crypt.Exceptions;

namespace EncryptionStreams.Crypt {
    /// <summary>
    /// Name is derived from 3-partite interpretation of class name.
    /// - AESRsyncCrypto - AES encryption split into content-defined chunks, so it stays rsync friendly.
    /// - Decorator - class implements Decorator design pattern.
    /// - Provider - class implements Provider design pattern.
    /// </summary>
    public class AESRsyncCryptoDecoratorProvider : StreamDecoratorProvider {

        /// <summary>
        /// Used as both key size and block size, in bits: a 32-byte key and 32-byte blocks.
        /// </summary>
        private const int AlgorithmSize = 256;
        private readonly ICryptingProperties cryptingProperties;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="properties">Properties containing Key and IV</param>
        /// <exception cref="EncryptionKeyNotFound"></exception>
        /// <exception cref="ArgumentException">&amp;errMsg can't be empty or null</exception>
        /// <exception cref="ArgumentNullException">properties are null</exception>
        public AESRsyncCryptoDecoratorProvider(string errMsg, ICryptingProperties properties) {
            // Properties are checked before errMsg, so null properties wins over an empty errMsg.
            if (properties == null) {
                throw new ArgumentNullException(MessageStrings.GetText9());
            }
            if (string.IsNullOrEmpty(errMsg)) {
                throw new ArgumentException(MessageStrings.GetText10());
            }

            cryptingProperties = properties;

            // The key is loaded only when not already set. The second check turns a key that is
            // still missing into EncryptionKeyNotFound carrying errMsg.
            if (!properties.IsKeySet) {
                cryptingProperties.LoadKeyAndIV();
                if (!properties.IsKeySet) {
                    throw new EncryptionKeyNotFound(errMsg);
                }
            }
        }

        /// <summary>
        /// Decorates input stream - creates encryption stream
        /// </summary>
        /// <param name="s">Input stream we want to decorate</param>
        /// <returns>Encryption decorated stream</returns>
        public override Stream DecorateUploadStream(Stream s) {
            Stream encStream;
            // Each call builds its own algorithm from the stored Key and IV, so upload, download
            // and size evaluation all use the same parameters.
            var alg = new System.Security.Cryptography.RijndaelManaged {
                KeySize = AlgorithmSize,
                BlockSize = AlgorithmSize,
                IV = cryptingProperties.IV,
                Key = cryptingProperties.Key
            };

            // The encrypted chunks pass through the framing check, which throws if the data ends
            // inside a length-prefixed chunk.
            encStream = new ChunkFramingStream(new ChunkEncryptingStream(s, alg));
            return encStream;
        }

        /// <summary>
        /// Decorates input stream - creates decryption stream
        /// </summary>
        /// <param name="inFs">Input stream we want to decorate</param>
        /// <returns>Decryption decorated stream</returns>
        public override Stream DecorateDownloadStream(Stream inFs) {
            var alg = new System.Security.Cryptography.RijndaelManaged {
                KeySize = AlgorithmSize,
                BlockSize = AlgorithmSize,
                IV = cryptingProperties.IV,
                Key = cryptingProperties.Key
            };
            return new DecryptingStream(inFs, alg);
        }

        /// <summary>
        /// Computes the size of the encrypted stream.
        /// </summary>
        /// <param name="s">Input stream we want to decorate</param>
        /// <returns>Size of encrypted input</returns>
        public override long EvaluateUploadStreamSize(Stream s) {
            var alg = new System.Security.Cryptography.RijndaelManaged {
                KeySize = AlgorithmSize,
                BlockSize = AlgorithmSize,
                IV = cryptingProperties.IV,
                Key = cryptingProperties.Key
            };
            // The size is found by encrypting the whole input once. GetEncryptedLength rewinds the
            // input, so s must be seekable, and the result includes each 4-byte length prefix.
            var encryptingStream = new ChunkEncryptingStream(s, alg);

            var size = encryptingStream.GetEncryptedLength();

            return size;
        }

        public override byte GetFileDecoratorNumber() {
            return 1;
        }
    }
}
