/*
 * Crypt file failure whose public constructors both use the MessageStrings.GetText8 message; it
 * derives from Exception directly, not from CryptoException.
 */
using System;
using System.Runtime.Serialization;
using EncryptionStreams.Messages;

namespace MiddleLayer.Crypt.Exceptions {
    public class CryptoFileException : Exception {
        protected CryptoFileException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public CryptoFileException(Exception innerException) : base(MessageStrings.GetText8(), innerException) {
        }

        public CryptoFileException() : base(MessageStrings.GetText8(), null) {
        }
    }
}
