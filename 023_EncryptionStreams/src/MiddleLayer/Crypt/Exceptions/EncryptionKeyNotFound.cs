/*
 * CryptoException raised when no encryption key can be loaded; the decorator providers pass their
 * caller's errMsg, and the other public constructors fall back to the MessageStrings.GetText11
 * message.
 */
using System;
using System.Runtime.Serialization;
using EncryptionStreams.Messages;

namespace MiddleLayer.Crypt.Exceptions {
    [Serializable]
    public class EncryptionKeyNotFound : CryptoException {
        protected EncryptionKeyNotFound(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public EncryptionKeyNotFound(Exception innerException) : base(MessageStrings.GetText11(), innerException) {
        }

        public EncryptionKeyNotFound() : base(MessageStrings.GetText11(), null) {
        }

        public EncryptionKeyNotFound(string errMsg) : base(errMsg, null) {
        }
    }
}
