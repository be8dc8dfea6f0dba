/*
 * Maps an EncryptionType to a StreamDecoratorProvider, sharing one CryptingProperties across every
 * provider it creates. The nonce comes from a RemoteFileDescription when one is given and is null
 * for the type-only overload.
 */
using System;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.Crypt.MiddleLayerSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using EncryptionStreams.Crypt;
using EncryptionStreams.Messages;

namespace MiddleLayer.Crypt {
    /// <summary>
    /// Creates stream decorators for the requested encryption type.
    /// </summary>
    public class StreamDecoratorProviderFactory : IStreamDecoratorProviderFactory {
        private readonly CryptingProperties cryptingProperties;
        private readonly bool encryptionAvailable;

        public StreamDecoratorProviderFactory(CryptingProperties cryptingProperties, bool encryptionAvailable) {
            this.encryptionAvailable = encryptionAvailable;
            this.cryptingProperties = cryptingProperties ?? throw new ArgumentNullException(MessageStrings.GetText4());
        }

        /// <summary>
        /// The availability check runs before the switch, so with encryption off any type but
        /// NoEncryption, known or not, throws NotSupportedException rather than
        /// NotImplementedException. Creating an Aes256 provider may load the key into the shared
        /// properties or throw EncryptionKeyNotFound.
        /// </summary>
        private StreamDecoratorProvider CreateProvider(EncryptionType type, byte[] nonce = null) {
            if (!encryptionAvailable && type != EncryptionType.NoEncryption) {
                throw new NotSupportedException(MessageStrings.GetText5());
            }

            switch (type) {
                case EncryptionType.NoEncryption:
                    return new IdentityStreamDecoratorProvider();
                case EncryptionType.Aes256:
                    return new AesDecoratorProvider(MessageStrings.GetText6(), cryptingProperties, nonce);
                default:
                    throw new NotImplementedException(string.Format(MessageStrings.GetText7(), type));
            }
        }

        public StreamDecoratorProvider GetProvider(EncryptionType type) {
            return CreateProvider(type, null);
        }

        /// <summary>
        /// AES streams for this file use the nonce recorded in its description.
        /// </summary>
        public StreamDecoratorProvider GetProvider(RemoteFileDescription description) {
            return CreateProvider(description.Encryption, description.EncryptionNonce);
        }
    }
}
