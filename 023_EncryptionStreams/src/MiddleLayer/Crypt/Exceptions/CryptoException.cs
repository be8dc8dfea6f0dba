/*
 * Base exception for crypt failures, built from a message and inner exception; the protected
 * constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace MiddleLayer.Crypt.Exceptions {
    public class CryptoException : Exception {
        protected CryptoException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public CryptoException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
